using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound effects: each PlaySound plays Resources/Sound/&lt;SoundEnum&gt; once on a free AudioSource
/// (a new one is added when all are busy), only while GameSave's sound is on. Created on first use
/// and kept across scene loads.
/// </summary>
public class SoundControl : MonoBehaviour {

	private static SoundControl _instance;
	public static SoundControl instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("SoundControl").AddComponent<SoundControl>();
			}
			return _instance;
		}
	}

	private List<AudioSource> m_Sources = new List<AudioSource>();

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlaySound(SoundEnum sound) {
		if (!GameSave.instance.sound) {
			return;
		}
		AudioClip clip = Resources.Load("Sound/" + sound) as AudioClip;
		if (clip == null) {
			XQDebug.logWarn("no sound clip Sound/" + sound);
			return;
		}
		AudioSource source = null;
		foreach (AudioSource s in m_Sources) {
			if (!s.isPlaying) {
				source = s;
				break;
			}
		}
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.loop = false;
			m_Sources.Add(source);
		}
		source.clip = clip;
		source.Play();
	}

	void Update() {
		// Switching the sound off cuts the effects still playing.
		if (!GameSave.instance.sound) {
			foreach (AudioSource s in m_Sources) {
				if (s.isPlaying) {
					s.Stop();
				}
			}
		}
	}
}
