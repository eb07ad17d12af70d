// Stand-in for the Unity engine: cameras, renderers, materials, textures, particles, animation, audio and immediate GUI; they hold values and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		bool customProjection; Matrix4x4 projection;
		float aspect => Screen.height == 0 || rect.height == 0 ? 1f : Screen.width * rect.width / (Screen.height * rect.height);
		public Matrix4x4 projectionMatrix {
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set { projection = value; customProjection = true; }
		}
		// Pinhole camera looking along its forward axis; viewport (0,0) is the lower left corner.
		public Vector3 ViewportToWorldPoint(Vector3 p) {
			// A projectionMatrix set by hand is ignored by this conversion, whereas Unity's
			// conversion goes through the camera's projection matrix.
			float h = orthographic ? 2f * orthographicSize : 2f * p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * h * aspect, (p.y - 0.5f) * h, p.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>
		/// The getter hands back the same shared Material objects in a new array, whereas Unity's
		/// getter gives the renderer its own copies of each material and returns those copies.
		/// </summary>
		public Material[] materials { get { return (Material[])sharedMaterials.Clone(); } set { sharedMaterials = (Material[])value.Clone(); } }
	}
	public class MeshRenderer : Renderer { }

	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color>(); // copied on write: Instantiate copies fields
		public Material(Material source) { if (source != null) { name = source.name; color = source.color; colors = source.colors; } }
		public Color GetColor(string prop) { Color c; return prop == "_Color" ? color : colors.TryGetValue(prop, out c) ? c : Color.clear; }
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; else colors = new Dictionary<string, Color>(colors) { [prop] = c }; }
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false by itself
		/// once a non-looping system has finished and its particles have died.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Projector : Behaviour { }

	public class AnimationClip : Object { }
	// Legacy animation: clips kept by name; Play() is false when there is no clip to play.
	public class Animation : Behaviour {
		public AnimationClip clip;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public void AddClip(AnimationClip c, string newName) { clips[newName] = c; if (clip == null) clip = c; }
		public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
		public bool Play() { return clip != null; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
	}
	// Nothing sounds; a source plays until its clip's length (over pitch) has passed in unscaled time, or for ever when looping.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public bool loop, playOnAwake = true;
		bool playing; float left, endTime;
		float Duration => clip == null ? 0f : clip.length / (pitch > 0.01f ? pitch : 1f);
		public void Play() { playing = clip != null; endTime = Time.unscaledTime + Duration; }
		public void Stop() { playing = false; endTime = 0f; }
		public void Pause() { if (isPlaying) { left = endTime - Time.unscaledTime; playing = false; endTime = -1f; } }
		public void UnPause() { if (endTime < 0f) { playing = true; endTime = Time.unscaledTime + left; } }
		public bool isPlaying => playing && (loop || Time.unscaledTime < endTime);
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class Canvas : Behaviour {
		public RenderMode renderMode;
		public Camera worldCamera;
	}
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public class CanvasRenderer : Component {
		float alpha = 1f;
		public void SetAlpha(float a) { alpha = a; }
	}

	public static class GUI {
		public static Color color = Color.white;
		public static int depth;
		public static void Box(Rect r, string text) { }
		public static void DrawTexture(Rect r, Texture t) { }
	}
	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}
	public static class GL {
		public static void SetRevertBackfacing(bool revert) { }
	}
}
