using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Named by GroundMaterial and TireFxData; skid marks are not drawn.
	/// </summary>
	public class TireMarksRenderer : MonoBehaviour
	{
	}
}
