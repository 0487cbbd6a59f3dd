// Engine stand-in: UnityEngine.MonoBehaviour (scripts: Invoke and coroutines) and the yield
// instructions. The host loop (World) resumes coroutines and runs due invokes each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, onEnabled;

		public void Invoke(string methodName, float time) {
			World.invokes.Add(new World.PendingInvoke { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() {
			World.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName) {
			World.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			World.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			return StartCoroutine((IEnumerator)Messages.Call(this, methodName, value));
		}

		// Stops the coroutines running the named method, however they were started.
		public void StopCoroutine(string methodName) {
			// Unity's string overload stops only coroutines started by name; this one also stops
			// coroutines started from an IEnumerator whose iterator came from that method.
			foreach (Coroutine co in World.coroutines.ToArray())
				if (co.owner == this && co.methodName == methodName) co.Stop();
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in World.coroutines.ToArray())
				if (co.owner == this && co.routine == routine) co.Stop();
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null) routine.Stop();
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction {
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	// A running coroutine. It waits for the next frame (null), a time in scaled seconds, the next
	// fixed step, or another coroutine to finish.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal float wakeTime;
		internal int steppedFrame;
		internal bool waitFixed, waitEndOfFrame;
		internal Coroutine waitingFor;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
			// Iterator classes are named <Method>d__N by the compiler.
			string typeName = routine.GetType().Name;
			methodName = typeName.StartsWith("<") ? typeName.Substring(1, typeName.IndexOf('>') - 1) : typeName;
		}

		internal void Stop() {
			done = true;
			World.coroutines.Remove(this);
		}

		internal void Step() {
			if (done) return;
			if (owner.destroyed) {
				Stop();
				return;
			}
			steppedFrame = Time.frameCount;
			waitingFor = null;
			waitFixed = waitEndOfFrame = false;
			wakeTime = float.NegativeInfinity;
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (done) return;
			if (!more) {
				Finish();
				return;
			}
			object current = routine.Current;
			if (current is WaitForSeconds) wakeTime = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is WaitForFixedUpdate) waitFixed = true;
			else if (current is WaitForEndOfFrame) waitEndOfFrame = true;
			else if (current is Coroutine) {
				Coroutine other = (Coroutine)current;
				if (other.done) wakeTime = float.NegativeInfinity;
				else {
					waitingFor = other;
					other.waiters.Add(this);
				}
			} else if (current is IEnumerator) {
				Coroutine nested = owner.StartCoroutine((IEnumerator)current);
				if (nested != null && !nested.done) {
					waitingFor = nested;
					nested.waiters.Add(this);
				}
			}
		}

		void Finish() {
			Stop();
			foreach (Coroutine waiter in waiters.ToArray()) waiter.Step();
		}
	}
}
