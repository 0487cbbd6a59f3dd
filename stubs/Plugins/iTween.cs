// Stand-in for iTween (the tween library): one iTween component per running tween on the tweened object, removed when it ends.
using System;
using System.Collections;
using UnityEngine;

// Each static call adds an iTween that runs in its Update over "time" seconds (scaled, or real time
// with "ignoretimescale") after "delay", eased by "easetype" (default easeOutExpo), looped by
// "looptype", and sends "onstart", "onupdate" and "oncomplete" by SendMessage to "...target"
// (default the tweened object) with "...params" (ValueTo's onupdate gets the current value).
// A tween of zero time runs at once, in the call. Add/By/Punch/Shake tweens apply their change as
// an offset on top of whatever else moves the object; To tweens set the value. Punch tweens follow
// the punch curve and Shake tweens a shrinking random offset, whatever the easetype.
public class iTween : MonoBehaviour {
	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType {
		none,
		loop,
		pingPong
	}

	enum Kind {
		ValueTo, ColorTo, FadeTo, AudioTo, LookTo, MoveTo, MoveAdd, MoveBy, RotateTo, RotateAdd, RotateBy,
		ScaleTo, ScaleAdd, ScaleBy, PunchPosition, PunchRotation, PunchScale, ShakePosition, ShakeRotation, ShakeScale
	}

	// True while the tween runs; a script that sets it false pauses the tween.
	public bool isRunning;

	Kind kind;
	Hashtable args;
	GameObject owner;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool realTime, started, reverse;
	Action<float> apply; // sets the tweened value for a progress 0..1
	object current; // ValueTo's current value, sent with onupdate

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0) {
			Debug.LogError("iTween Error: Hash requires an even number of arguments!");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, Kind.ColorTo, args); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, Kind.ColorTo, Hash("color", color, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.FadeTo, args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, Kind.AudioTo, args); }
	public static void LookTo(GameObject target, Hashtable args) { Launch(target, Kind.LookTo, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.MoveAdd, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, Kind.ScaleAdd, args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.PunchScale, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time)); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakeRotation, Hash("amount", amount, "time", time)); }
	public static void ShakeScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakeScale, Hash("amount", amount, "time", time)); }

	// iTweenEvent's Play: the tween named by its type.
	internal static void Launch(GameObject target, string type, Hashtable args) {
		Launch(target, (Kind)Enum.Parse(typeof(Kind), type), args);
	}

	// MoveUpdate and RotateUpdate are meant to be called every frame: each call moves the object at
	// once part of the way to the target (deltaTime / "time" of what is left); no component, no
	// callbacks, no easing.
	public static void MoveUpdate(GameObject target, Hashtable args) {
		Hashtable a = Clean(args);
		Transform t = target.transform;
		bool local = IsLocal(a);
		Vector3 from = local ? t.localPosition : t.position, to = a["position"] is Vector3 ? (Vector3)a["position"] : from;
		Vector3 next = Lerp(from, to, UpdateStep(a));
		if (local) t.localPosition = next;
		else t.position = next;
	}

	public static void RotateUpdate(GameObject target, Hashtable args) {
		Hashtable a = Clean(args);
		Transform t = target.transform;
		bool local = IsLocal(a);
		Vector3 from = local ? t.localEulerAngles : t.eulerAngles, to = a["rotation"] is Vector3 ? (Vector3)a["rotation"] : from;
		float k = UpdateStep(a);
		Quaternion next = Quaternion.Euler(from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z)) * k);
		if (local) t.localRotation = next;
		else t.rotation = next;
	}

	static float UpdateStep(Hashtable a) {
		float time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
		float dt = a.Contains("ignoretimescale") && (bool)a["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		return time > 0f ? Mathf.Clamp01(dt / time) : 1f;
	}

	static Hashtable Clean(Hashtable args) {
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key is string ? ((string)e.Key).ToLowerInvariant() : e.Key] = e.Value;
		return clean;
	}

	static bool IsLocal(Hashtable a) {
		return a.Contains("islocal") && (bool)a["islocal"];
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		Hashtable clean = Clean(args);
		iTween tween = target.AddComponent<iTween>();
		tween.owner = target;
		tween.kind = kind;
		tween.args = clean;
		tween.time = clean.Contains("time") ? Convert.ToSingle(clean["time"]) : 1f;
		if (!(tween.time > 0f)) tween.time = 0f; // zero, negative or NaN: at once
		tween.delay = clean.Contains("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
		tween.ease = clean.Contains("easetype") ? Parse<EaseType>(clean["easetype"]) : EaseType.easeOutExpo;
		tween.loop = clean.Contains("looptype") ? Parse<LoopType>(clean["looptype"]) : LoopType.none;
		tween.realTime = clean.Contains("ignoretimescale") && (bool)clean["ignoretimescale"];
		if (tween.time == 0f && tween.delay <= 0f) tween.Advance(0f);
	}

	static T Parse<T>(object value) {
		return value is string ? (T)Enum.Parse(typeof(T), (string)value, true) : (T)value;
	}

	// Tweens started together take their start values before any of them moves the object.
	void Start() {
		if (args != null && delay <= 0f) Begin();
	}

	void Update() {
		if (args == null) {
			Destroy(this); // a copy made by Instantiate: its tween stays with the original
			return;
		}
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (started && !isRunning) return;
		if (!started) {
			delay -= dt;
			if (delay > 0f) return;
		}
		Advance(dt);
	}

	void Advance(float dt) {
		if (!started) {
			started = isRunning = true;
			if (apply == null) Begin();
			Callback("onstart", null);
			if (this == null) return;
		}
		elapsed += dt;
		float p = time > 0f ? elapsed / time : 1f;
		bool done = p >= 1f && (loop == LoopType.none || time == 0f);
		if (done) p = 1f;
		else if (p >= 1f) {
			int cycles = (int)(elapsed / time);
			elapsed -= cycles * time;
			if (loop == LoopType.pingPong && cycles % 2 == 1) reverse = !reverse;
			p = elapsed / time;
		}
		apply(reverse ? 1f - p : p);
		Callback("onupdate", kind == Kind.ValueTo ? current : null);
		if (!done || this == null) return;
		isRunning = false;
		DestroyImmediate(this);
		Callback("oncomplete", null);
	}

	void Callback(string key, object value) {
		if (!args.Contains(key)) return;
		GameObject target = args[key + "target"] as GameObject ?? owner;
		if (target == null) return;
		target.SendMessage((string)args[key], value ?? args[key + "params"], SendMessageOptions.DontRequireReceiver);
	}

	// To tweens read the named key; Add/By/Punch/Shake tweens read only "amount", as the library does.
	Vector3 Vec(string key, Vector3 otherwise) {
		object v = kind == Kind.MoveTo || kind == Kind.RotateTo || kind == Kind.ScaleTo ? args[key] : args["amount"];
		if (v is Transform) return ((Transform)v).position;
		return v is Vector3 ? (Vector3)v : otherwise;
	}

	// Captures the start values, in Start or once the delay is over, and sets apply.
	void Begin() {
		Transform t = owner.transform;
		Func<float, float> eased = p => Ease(ease, p);
		switch (kind) {
		case Kind.ValueTo:
			BeginValue();
			break;
		case Kind.ColorTo:
		case Kind.FadeTo:
			bool children = !args.Contains("includechildren") || (bool)args["includechildren"];
			Renderer[] renderers = children ? owner.GetComponentsInChildren<Renderer>() : new[] { owner.GetComponent<Renderer>() };
			renderers = Array.FindAll(renderers, r => r != null);
			Color[] from = Array.ConvertAll(renderers, r => r.material.color), to = new Color[from.Length];
			for (int i = 0; i < from.Length; i++) {
				to[i] = kind == Kind.ColorTo && args["color"] is Color ? (Color)args["color"] : from[i];
				if (args.Contains("alpha")) to[i].a = Convert.ToSingle(args["alpha"]);
				else if (kind == Kind.FadeTo) to[i].a = 0f;
			}
			apply = p => {
				for (int i = 0; i < renderers.Length; i++)
					if (renderers[i] != null) renderers[i].material.color = Lerp(from[i], to[i], eased(p));
			};
			break;
		case Kind.AudioTo:
			AudioSource source = owner.GetComponent<AudioSource>();
			if (source == null) {
				Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
				apply = p => { };
				break;
			}
			float v0 = source.volume, p0 = source.pitch;
			float v1 = args.Contains("volume") ? Convert.ToSingle(args["volume"]) : v0, p1 = args.Contains("pitch") ? Convert.ToSingle(args["pitch"]) : p0;
			apply = p => {
				source.volume = Lerp(v0, v1, eased(p));
				source.pitch = Lerp(p0, p1, eased(p));
			};
			break;
		case Kind.MoveTo:
			bool local = IsLocal(args);
			Vector3 start = local ? t.localPosition : t.position, end = Vec("position", start);
			apply = p => {
				if (local) t.localPosition = Lerp(start, end, eased(p));
				else t.position = Lerp(start, end, eased(p));
			};
			break;
		case Kind.MoveAdd:
			Offset(Vec("position", Vector3.zero), eased, (a, b) => t.position += b - a);
			break;
		case Kind.MoveBy:
			Offset(t.TransformDirection(Vec("position", Vector3.zero)), eased, (a, b) => t.position += b - a);
			break;
		case Kind.PunchPosition:
			Offset(Vec("position", Vector3.zero), Punch, (a, b) => t.position += b - a);
			break;
		case Kind.ShakePosition:
			Shake(Vec("position", Vector3.zero), (a, b) => t.position += b - a);
			break;
		case Kind.RotateTo:
		case Kind.LookTo:
			bool localRotation = kind == Kind.RotateTo && IsLocal(args);
			Vector3 e0 = localRotation ? t.localEulerAngles : t.eulerAngles, e1 = e0;
			if (kind == Kind.RotateTo) e1 = Vec("rotation", e0);
			else {
				object look = args["looktarget"];
				Vector3 dir = (look is Transform ? ((Transform)look).position : look is Vector3 ? (Vector3)look : t.position) - t.position;
				if (dir != Vector3.zero) e1 = Quaternion.LookRotation(dir).eulerAngles;
			}
			Vector3 turn = new Vector3(Turn(e0.x, e1.x), Turn(e0.y, e1.y), Turn(e0.z, e1.z));
			apply = p => {
				Quaternion q = Quaternion.Euler(e0 + turn * eased(p));
				if (localRotation) t.localRotation = q;
				else t.rotation = q;
			};
			break;
		case Kind.RotateAdd:
			Offset(Vec("rotation", Vector3.zero), eased, (a, b) => Spin(t, a, b));
			break;
		case Kind.RotateBy:
			Offset(Vec("rotation", Vector3.zero) * 360f, eased, (a, b) => Spin(t, a, b));
			break;
		case Kind.PunchRotation:
			Offset(Vec("rotation", Vector3.zero), Punch, (a, b) => Spin(t, a, b));
			break;
		case Kind.ShakeRotation:
			Shake(Vec("rotation", Vector3.zero), (a, b) => Spin(t, a, b));
			break;
		case Kind.ScaleTo:
			Vector3 s0 = t.localScale, s1 = Vec("scale", s0);
			apply = p => t.localScale = Lerp(s0, s1, eased(p));
			break;
		case Kind.ScaleAdd:
			Offset(Vec("scale", Vector3.zero), eased, (a, b) => t.localScale += b - a);
			break;
		case Kind.ScaleBy:
			Offset(Vector3.Scale(t.localScale, Vec("scale", Vector3.one)) - t.localScale, eased, (a, b) => t.localScale += b - a);
			break;
		case Kind.PunchScale:
			Offset(Vec("scale", Vector3.zero), Punch, (a, b) => t.localScale += b - a);
			break;
		case Kind.ShakeScale:
			Shake(Vec("scale", Vector3.zero), (a, b) => t.localScale += b - a);
			break;
		}
	}

	void BeginValue() {
		object from = args["from"], to = args["to"];
		Func<float, float> eased = p => Ease(ease, p);
		if (from is Color && to is Color) apply = p => current = Lerp((Color)from, (Color)to, eased(p));
		else if (from is Vector3 && to is Vector3) apply = p => current = Lerp((Vector3)from, (Vector3)to, eased(p));
		else if (from is Vector2 && to is Vector2) {
			Vector2 a = (Vector2)from, b = (Vector2)to;
			apply = p => current = new Vector2(Lerp(a.x, b.x, eased(p)), Lerp(a.y, b.y, eased(p)));
		} else if (from is IConvertible && to is IConvertible && !(from is string) && !(to is string)) {
			float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
			apply = p => current = Lerp(a, b, eased(p));
		} else {
			Debug.LogError("iTween Error: ValueTo() only works with float, Vector2, Vector3 or Color \"from\" and \"to\" values.");
			apply = p => { };
		}
	}

	// Applies delta * curve(p) as a change on top of the object's own motion: set(previous, next).
	void Offset(Vector3 delta, Func<float, float> curve, Action<Vector3, Vector3> set) {
		Vector3 last = Vector3.zero;
		apply = p => {
			Vector3 next = delta * curve(p);
			set(last, next);
			last = next;
		};
	}

	// A random offset within +-amount that shrinks to nothing at the end.
	void Shake(Vector3 amount, Action<Vector3, Vector3> set) {
		Vector3 last = Vector3.zero;
		apply = p => {
			float left = 1f - p;
			Vector3 next = new Vector3(amount.x * Jitter() * left, amount.y * Jitter() * left, amount.z * Jitter() * left);
			set(last, next);
			last = next;
		};
	}

	static float Jitter() {
		return UnityEngine.Random.Range(-1f, 1f);
	}

	// Replaces the euler rotation "from" applied in the object's own axes by "to".
	static void Spin(Transform t, Vector3 from, Vector3 to) {
		t.localRotation = t.localRotation * Quaternion.Inverse(Quaternion.Euler(from)) * Quaternion.Euler(to);
	}

	// The shorter way from angle a to angle b, in degrees.
	static float Turn(float a, float b) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static float Lerp(float a, float b, float e) {
		return a + (b - a) * e;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e) {
		return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
	}

	static Color Lerp(Color a, Color b, float e) {
		return new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));
	}

	// Puts the object (world position) at a percentage 0..1 of the path through the nodes.
	public static void PutOnPath(GameObject target, Vector3[] path, float percent) {
		target.transform.position = PointOnPath(path, percent);
	}

	public static void PutOnPath(Transform target, Vector3[] path, float percent) {
		target.position = PointOnPath(path, percent);
	}

	// A Catmull-Rom spline through every node, the ends extended by mirroring the second and the
	// second-to-last node; each stretch between two nodes takes an equal share of the percentage.
	public static Vector3 PointOnPath(Vector3[] path, float percent) {
		int n = path.Length;
		if (n == 1) return path[0];
		float f = Mathf.Clamp01(percent) * (n - 1);
		int i = Mathf.Min((int)f, n - 2);
		float u = f - i;
		Vector3 p0 = i > 0 ? path[i - 1] : path[0] + (path[0] - path[1]), p1 = path[i], p2 = path[i + 1];
		Vector3 p3 = i + 2 < n ? path[i + 2] : path[n - 1] + (path[n - 1] - path[n - 2]);
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	// Rises to 1 at 15%, then swings back and forth around 0 with shrinking size, 0 at the end.
	static float Punch(float p) {
		if (p <= 0f) return 0f;
		if (p >= 1f) return 0f;
		if (p < 0.15f) return Mathf.Sin(Mathf.PI * 0.5f * p / 0.15f);
		float s = (p - 0.15f) / 0.85f;
		return Mathf.Cos(3.5f * Mathf.PI * s) * (1f - s);
	}

	static float Ease(EaseType type, float t) {
		const float back = 1.70158f, pi = Mathf.PI;
		switch (type) {
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
		case EaseType.easeInOutQuad: return InOut(t, x => x * x);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: return 1f - Pow(1f - t, 3);
		case EaseType.easeInOutCubic: return InOut(t, x => x * x * x);
		case EaseType.easeInQuart: return Pow(t, 4);
		case EaseType.easeOutQuart: return 1f - Pow(1f - t, 4);
		case EaseType.easeInOutQuart: return InOut(t, x => Pow(x, 4));
		case EaseType.easeInQuint: return Pow(t, 5);
		case EaseType.easeOutQuint: return 1f - Pow(1f - t, 5);
		case EaseType.easeInOutQuint: return InOut(t, x => Pow(x, 5));
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * pi / 2f);
		case EaseType.easeInOutSine: return (1f - Mathf.Cos(pi * t)) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInOutExpo: return InOut(t, x => x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f)));
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
		case EaseType.easeOutCirc: return Mathf.Sqrt(Mathf.Max(0f, 1f - (t - 1f) * (t - 1f)));
		case EaseType.easeInOutCirc: return InOut(t, x => 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - x * x)));
		case EaseType.linear: return t;
		case EaseType.spring: return 1f - Pow(1f - t, 3) * Mathf.Cos(3.5f * pi * t);
		case EaseType.easeInBounce: return 1f - Bounce(1f - t);
		case EaseType.easeOutBounce: return Bounce(t);
		case EaseType.easeInOutBounce: return InOut(t, x => 1f - Bounce(1f - x));
		case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
		case EaseType.easeOutBack: return 1f - Ease(EaseType.easeInBack, 1f - t);
		case EaseType.easeInOutBack: return InOut(t, x => x * x * ((back * 1.525f + 1f) * x - back * 1.525f));
		case EaseType.easeInElastic: return 1f - Ease(EaseType.easeOutElastic, 1f - t);
		case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? Mathf.Clamp01(t) : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * pi / 3f) + 1f;
		case EaseType.easeInOutElastic: return InOut(t, x => 1f - Ease(EaseType.easeOutElastic, 1f - x));
		case EaseType.punch: return Punch(t);
		}
		return t;
	}

	// The in-curve for the first half, mirrored for the second.
	static float InOut(float t, Func<float, float> easeIn) {
		return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
	}

	static float Pow(float x, int n) {
		return Mathf.Pow(x, n);
	}

	static float Bounce(float t) {
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) return k * (t -= 1.5f / d) * t + 0.75f;
		if (t < 2.5f / d) return k * (t -= 2.25f / d) * t + 0.9375f;
		return k * (t -= 2.625f / d) * t + 0.984375f;
	}
}
