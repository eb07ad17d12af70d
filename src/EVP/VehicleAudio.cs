using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Owns the car's sounds (the AudioSources on the car and its children); Pause holds the ones
	/// playing and Continue resumes exactly those.
	/// </summary>
	public class VehicleAudio : MonoBehaviour
	{
		List<AudioSource> m_paused = new List<AudioSource>();

		public void Pause()
		{
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
			{
				if (source.isPlaying)
				{
					source.Pause();
					m_paused.Add(source);
				}
			}
		}

		public void Continue()
		{
			foreach (AudioSource source in m_paused)
			{
				if (source) source.UnPause();
			}
			m_paused.Clear();
		}
	}
}
