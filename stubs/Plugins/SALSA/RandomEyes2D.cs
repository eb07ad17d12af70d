// Replacement for CrazyMinnow SALSA's RandomEyes2D and RandomEyesLook (outside package): keeps where the eyes look and whether they wander; the eye sprites are the renderer's part.
using UnityEngine;

namespace CrazyMinnow.SALSA {
	public class RandomEyesLook {
		public enum Position { NoLook, DownCenter }
	}

	public class RandomEyes2D : MonoBehaviour {
		public bool randomEyes = true;
		public RandomEyesLook.Position lookPosition;

		public void SetRandomEyes(bool on) { randomEyes = on; }
		public void Look(RandomEyesLook.Position position) { lookPosition = position; }
	}
}
