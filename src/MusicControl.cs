using UnityEngine;

/// <summary>
/// Background music: plays Resources/Music/&lt;MusicEnum&gt; in a loop while GameSave's sound is on,
/// and follows the sound switch every frame. Created on first use and kept across scene loads.
/// </summary>
public class MusicControl : MonoBehaviour {

	private static MusicControl _instance;
	public static MusicControl instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("MusicControl").AddComponent<MusicControl>();
			}
			return _instance;
		}
	}

	private AudioSource m_Source;
	private string m_Music;

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		m_Source = gameObject.AddComponent<AudioSource>();
		m_Source.playOnAwake = false;
		m_Source.loop = true;
	}

	/// <summary>
	/// Asking again for the music already set keeps it running instead of restarting it.
	/// </summary>
	public void PlayMusic(MusicEnum music) {
		string name = music.ToString();
		if (name == m_Music) {
			return;
		}
		AudioClip clip = Resources.Load("Music/" + name) as AudioClip;
		if (clip == null) {
			XQDebug.logWarn("no music clip Music/" + name);
			return;
		}
		m_Music = name;
		m_Source.Stop();
		m_Source.clip = clip;
		if (GameSave.instance.sound) {
			m_Source.Play();
		}
	}

	void Update() {
		if (m_Source == null || m_Source.clip == null) {
			return;
		}
		if (GameSave.instance.sound) {
			if (!m_Source.isPlaying) {
				m_Source.Play();
			}
		} else if (m_Source.isPlaying) {
			m_Source.Stop();
		}
	}
}
