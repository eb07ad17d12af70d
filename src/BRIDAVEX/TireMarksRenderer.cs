using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// Named by GroundMaterial and TireFxData; skid marks are not drawn.
	/// </summary>
	public class TireMarksRenderer : MonoBehaviour
	{
	}
}
