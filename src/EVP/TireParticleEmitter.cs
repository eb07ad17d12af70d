using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Named by GroundMaterial and TireFxData; tyre smoke and dust are not emitted.
	/// </summary>
	public class TireParticleEmitter : MonoBehaviour
	{
	}
}
