using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs and inspector set-ups every scene shares. Art is not written: a visible part is a
/// placeholder mesh with a plain material.
/// </summary>
public static class Prefabs {
	// The GUI camera of every scene looks along z from here; its orthographic size keeps the GUI
	// 4.8 units wide on every aspect, so 200 pixels are one unit on a 960x640 screen.
	public static readonly Vector3 GuiCameraPosition = new Vector3(0f, 50f, -10f);
	const float GuiHalfWidth = 2.4f;

	// A visible object: an empty mesh drawn with a plain material.
	public static GameObject Art(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return go;
	}

	// An animation the inspector leaves at None: every part is there, none of them tweens.
	public static ObjectAnimation Still() {
		return new ObjectAnimation {
			MyMovement = new MovementAnimation(),
			MyScaling = new ScaleAnimation(),
			MyRotation = new RotateAnimation(),
			MyColor = new ColorAnimation(),
			MyFade = new FadeAnimation()
		};
	}

	// Moves to the object's own position plus offset.
	public static ObjectAnimation MoveTo(Vector3 offset, float time) {
		ObjectAnimation animation = Still();
		animation.MyMovement.MoveTween = MasterTween.PositionTween.MoveTo;
		animation.MyMovement.EaseType = iTween.EaseType.easeOutQuad;
		animation.MyMovement.ToPoint = offset;
		animation.MyMovement.OverTime = time;
		return animation;
	}

	// A menu element that animates out of its camera's view by leaveOffset and back in.
	public static IdleMenuState Idle(GameObject go, Camera camera, Vector3 leaveOffset) {
		IdleMenuState idle = go.AddComponent<IdleMenuState>();
		idle.ActiveCamera = camera;
		idle.EnterAnimate = MoveTo(Vector3.zero, 0.4f);
		idle.LeaveAnimate = MoveTo(leaveOffset, 0.4f);
		return idle;
	}

	public static Camera GuiCamera(string name, Vector3 position, float size) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = size;
		camera.nearClipPlane = 0.3f;
		camera.farClipPlane = 50f;
		// Touches on this camera are cast into the buttons in front of it.
		go.AddComponent<BasicCameraInput>().PressOneShotSpawn = new OneShotObjects[0];
		return camera;
	}

	// A button as ButtonStateControls expects it: a sprite with a collider for the touch ray.
	public static ButtonStateControls Button(string name, Transform parent, Vector3 localPosition, params ButtonStateControls.ButtonActionsType[] actions) {
		GameObject go = Art(name, parent, localPosition);
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.3f, 0.1f);
		go.AddComponent<Sprite>();
		ButtonStateControls button = go.AddComponent<ButtonStateControls>();
		button.DoTheseActions = new List<ButtonStateControls.ButtonActionsType>(actions);
		button.DownAnimate = Still();
		button.ReleaseAnimate = Still();
		button.SwitchFromCameras = new List<Camera>();
		button.SwitchToCameras = new List<Camera>();
		button.ButtonActionDelay = 0.2f;
		return button;
	}

	public static AnimatedLabel Label(string name, Transform parent, Vector3 localPosition) {
		GameObject go = Art(name, parent, localPosition);
		go.AddComponent<Sprite>();
		AnimatedLabel label = go.AddComponent<AnimatedLabel>();
		label.AnimationOnEnable = Still();
		return label;
	}

	// The digit prefabs 1 to 9 of every number display.
	public static void Digits() {
		BasicNumbersNine numbers = new GameObject("BasicNumbersNine").AddComponent<BasicNumbersNine>();
		for (int d = 0; d < 9; d++) {
			numbers.GameGuiNumbers[d] = Host.Prefab(Art((d + 1).ToString(), null, Vector3.zero));
			numbers.StatsNumbers[d] = Host.Prefab(Art((d + 1).ToString(), null, Vector3.zero));
			numbers.MenuNumbers[d] = Host.Prefab(Art((d + 1).ToString(), null, Vector3.zero));
		}
	}

	// Zero placeholders for the places of a number, ones first, from right to left.
	static List<GameObject> Zeros(Transform parent, int places) {
		List<GameObject> zeros = new List<GameObject>();
		for (int i = 0; i < places; i++)
			zeros.Add(Art("0", parent, Vector3.left * 0.12f * i));
		return zeros;
	}

	public static StaticNumberVisualizer StaticNumber(string name, Transform parent, Vector3 localPosition, int places) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		StaticNumberVisualizer number = go.AddComponent<StaticNumberVisualizer>();
		number.GetNumberType = BasicNumbersNine.NumberType.Stats;
		number.ZeroNumbers = Zeros(go.transform, places);
		return number;
	}

	public static DynamicNumberVisualizer DynamicNumber(string name, Transform parent, Vector3 localPosition, int places) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		DynamicNumberVisualizer number = go.AddComponent<DynamicNumberVisualizer>();
		number.ZeroNumbers = Zeros(go.transform, places);
		return number;
	}

	// A score with a comma for every full group of three digits.
	public static CommaNumberWrapper Score(StaticNumberVisualizer number) {
		CommaNumberWrapper score = number.gameObject.AddComponent<CommaNumberWrapper>();
		score.LowestToHighestCommas.Add(Art(",", number.transform, Vector3.left * 0.3f));
		return score;
	}

	/// <summary>
	/// Every scene starts with this: the settings, Game Center, the persistent masters and the GUI
	/// camera rig for a phone or a tablet.
	/// </summary>
	public static void PlatformSpecificCreator() {
		PlatformSpecificCreator creator = new GameObject("PlatformSpecificCreator").AddComponent<PlatformSpecificCreator>();
		creator.AlwaysSpawn = new GameObject[] { Resources.Load("--DONT DESTROY ON LOAD--") as GameObject };
		creator.masterGuiPhone = GuiRig("MasterGuiPhone");
		creator.masterGuiTablet = GuiRig("MasterGuiTablet");
	}

	// The GUI camera, which takes the touches on the HUD and the start button; the tutorial finds
	// it by its tag. PlatformCameraSettings sizes it by name for the screen's aspect ratio.
	static GameObject GuiRig(string name) {
		GameObject rig = new GameObject(name);
		Camera camera = GuiCamera("GuiCamera", GuiCameraPosition, 1.6f);
		camera.transform.parent = rig.transform;
		camera.gameObject.tag = "StartCamera";
		PlatformCameraSettings settings = rig.AddComponent<PlatformCameraSettings>();
		settings.Aspect16to9 = Sizes(camera, 16f / 9f);
		settings.Aspect16to10 = Sizes(camera, 16f / 10f);
		settings.Aspect3to2 = Sizes(camera, 3f / 2f);
		settings.Aspect4to3_ORIGINAL = Sizes(camera, 4f / 3f);
		settings.Aspect5to4 = Sizes(camera, 5f / 4f);
		return Host.Prefab(rig);
	}

	static PlatformCameraSettings.Menu Sizes(Camera camera, float aspect) {
		PlatformCameraSettings.CameraSize size = new PlatformCameraSettings.CameraSize { camera = camera, size = GuiHalfWidth / aspect };
		return new PlatformCameraSettings.Menu { aspectRatioCameras = new PlatformCameraSettings.CameraSize[] { size } };
	}

	/// <summary>
	/// The prefab AudioGameMaster and SkinnedMeshCreator load from Resources: the masters that
	/// outlive every scene load, with the splash screen's camera (the tutorial leaves a camera with
	/// GuiSplashScreen on). RunMethodMaster and InputEvents make their own "--DELETE--" object,
	/// which RunMethodMaster keeps across loads.
	/// </summary>
	public static GameObject Persistent() {
		GameObject go = new GameObject("--DONT DESTROY ON LOAD--");
		AudioGameMaster audio = go.AddComponent<AudioGameMaster>();
		audio.StartGameMusic = new AudioClip { name = "music_start" };
		audio.EndGameMusic = new AudioClip { name = "music_end" };
		audio.MainMenuMusic = new AudioClip { name = "music_menu" };
		audio.NormalLevelMusicSkyToEnd = new AudioClip[SpeedBlazersSettings.GlobalStageNames.Length];
		for (int i = 0; i < audio.NormalLevelMusicSkyToEnd.Length; i++)
			audio.NormalLevelMusicSkyToEnd[i] = new AudioClip { name = "music" + SpeedBlazersSettings.GlobalStageNames[i].TrimEnd('_') };
		go.AddComponent<SkinnedMeshCreator>();
		GameObject splash = new GameObject("GuiSplashScreen");
		splash.transform.parent = go.transform;
		splash.AddComponent<Camera>().enabled = false;
		splash.AddComponent<GuiSplashScreen>();
		return Host.Prefab(go);
	}

	/// <summary>
	/// The hint arrow GrindingDecisionHinters spawns over a split for the player.
	/// </summary>
	public static GameObject HintArrow() {
		GameObject arrow = Art("worldhintarrow", null, Vector3.zero);
		IdleMenuState idle = arrow.AddComponent<IdleMenuState>();
		idle.EnterAnimate = Still();
		idle.EnterAnimate.MyScaling.ScaleTween = MasterTween.ScaleTween.ScaleTo;
		idle.EnterAnimate.MyScaling.ToPoint = Vector3.one * 0.1f;
		idle.EnterAnimate.MyScaling.OverTime = 0.3f;
		idle.LeaveAnimate = Still();
		idle.LeaveAnimate.MyScaling.ScaleTween = MasterTween.ScaleTween.ScaleTo;
		idle.LeaveAnimate.MyScaling.OverTime = 0.3f;
		GrindingHintArrowGraphics graphics = arrow.AddComponent<GrindingHintArrowGraphics>();
		graphics.SpawnOnEnter = new OneShotObjects[0];
		graphics.SpawnOnDecision = new OneShotObjects[0];
		arrow.AddComponent<MovePingPong>().AddMovementTotal = Vector3.up * 0.05f;
		return Host.Prefab(arrow);
	}
}
