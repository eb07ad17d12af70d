// Stand-in for the Unity engine: coroutines and what they wait for (run by EngineHost.Frame on scaled time).
using System.Collections;
namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal int lastFrame;
		internal bool done;

		internal void Step() {
			lastFrame = Time.frameCount;
			try {
				if (!routine.MoveNext()) { done = true; return; }
			} catch (System.Exception e) { Debug.LogException(e); done = true; return; }
			var y = routine.Current;
			if (y is IEnumerator nested) y = owner.StartCoroutine(nested);
			wait = y;
		}
		internal bool Ready() {
			if (lastFrame == Time.frameCount) return false;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
