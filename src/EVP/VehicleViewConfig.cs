/*
 * Holds inspector settings only: two transforms plus view distance, height and damping values,
 * with no behavior of its own.
 */
using UnityEngine;

namespace EVP
{
	public class VehicleViewConfig : MonoBehaviour
	{
		public Transform lookAtPoint;
		public Transform driverView;
		public float viewDistance = 10f;
		public float viewMinDistance = 3.8f;
		public float viewMinHeight;
		public float viewHeight = 3.5f;
		public float viewDamping = 3f;
	}
}
