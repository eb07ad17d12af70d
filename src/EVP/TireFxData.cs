/*
 * Holds per-tire mark and particle state; -1 in the index and time fields means nothing recorded
 * yet.
 */
using System.Runtime.CompilerServices;

namespace EVP
{
	public class TireFxData
	{
		public TireMarksRenderer lastRenderer;
		public float marksDelta;
		public TireParticleEmitter lastEmitter;
		public int lastMarksIndex = -1;
		public float lastParticleTime = -1f;
		public float slipTime;
	}
}
