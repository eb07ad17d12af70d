// Stand-in for the Unity engine: MonoBehaviour (Invoke and coroutines; its messages are called by EngineHost.Frame).
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal sealed class Invocation { internal string method; internal float at, repeat; }
		internal bool awoken, started, onEnabled;
		internal readonly List<Invocation> invokes = new List<Invocation>();
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invokes.Add(new Invocation { method = methodName, at = Time.time + System.Math.Max(time, 0f), repeat = repeatRate });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }

		// Runs the routine up to its first yield now; the rest runs frame by frame while the object is active.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!Engine.IsLive(go)) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void RunInvokes() {
			foreach (var i in invokes.ToArray()) {
				if (destroyed || !invokes.Contains(i) || Time.time < i.at - 1e-4f) continue;
				// A repeat rate of zero or less is run as every 0.001 s here, whereas Unity's
				// InvokeRepeating throws for a rate that small.
				if (i.repeat < 0f) invokes.Remove(i); else i.at += System.Math.Max(i.repeat, 1e-3f);
				if (Engine.Method(GetType(), i.method, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + i.method + " couldn't be called.");
				else Engine.Call(this, i.method);
			}
		}
		internal void RunCoroutines() {
			foreach (var c in coroutines.ToArray()) {
				if (!c.done && coroutines.Contains(c) && Engine.IsLive(go) && c.Ready()) c.Step();
				if (c.done) coroutines.Remove(c);
			}
		}
	}
}
