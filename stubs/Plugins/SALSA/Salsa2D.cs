// Replacement for CrazyMinnow SALSA's Salsa2D (outside package): plays the talking head's clip through its AudioSource; the mouth sprites are the renderer's part.
using UnityEngine;

namespace CrazyMinnow.SALSA {
	public class Salsa2D : MonoBehaviour {
		public AudioSource audioSrc;

		void Awake() { Source(); }

		AudioSource Source() {
			if (audioSrc == null) audioSrc = GetComponent<AudioSource>();
			if (audioSrc == null) audioSrc = gameObject.AddComponent<AudioSource>();
			return audioSrc;
		}

		public void SetAudioClip(AudioClip clip) { Source().clip = clip; }
		public void Play() { Source().Play(); }
		public void Stop() { Source().Stop(); }
	}
}
