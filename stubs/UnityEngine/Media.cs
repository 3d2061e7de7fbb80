// A stand-in for the Unity engine: sound, which is written to standard output as each sound starts,
// and rendering, which keeps what is set on it and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component {
		internal static readonly List<(AudioSource, float)> delayed = new List<(AudioSource, float)>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		/// <summary>
		/// isPlaying stays true after a non-looping clip would have ended and only goes false on
		/// Stop or Play. In Unity it turns false once playback finishes.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() {
			Stop();
			isPlaying = clip != null;
			Sound(clip, volume);
		}

		/// <summary>Plays the clip once delay seconds have passed.</summary>
		public void PlayDelayed(float delay) {
			Stop();
			delayed.Add((this, Time.unscaledTime + delay));
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { Sound(clip, volume * volumeScale); }

		public void Stop() {
			isPlaying = false;
			delayed.RemoveAll(d => d.Item1 == this);
		}

		internal static void StartDelayed() {
			foreach ((AudioSource source, float at) in delayed.FindAll(d => d.Item2 <= Time.unscaledTime)) {
				if (source != null) {
					source.Play();
				}
			}
		}

		static void Sound(AudioClip clip, float volume) {
			if (clip != null) {
				Console.WriteLine("sound: {0} (volume {1:0.00})", clip.name, volume);
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;

		/// <summary>Enabled, active, and inside the main camera's view.</summary>
		public bool isVisible {
			get {
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) {
					return false;
				}
				Vector3 d = transform.position - cam.transform.position;
				return Mathf.Abs(d.x) <= cam.orthographicSize * cam.aspect && Mathf.Abs(d.y) <= cam.orthographicSize;
			}
		}
	}

	public class SpriteRenderer : Renderer {
	}

	public class Camera : Component {
		public float orthographicSize = 5;
		public float aspect = 16f / 9;
		const float pixelHeight = 900;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unitsPerPixel = 2 * orthographicSize / pixelHeight;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - pixelHeight * aspect / 2) * unitsPerPixel,
				centre.y + (position.y - pixelHeight / 2) * unitsPerPixel, position.z);
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;

		public int vertexCount { get { return vertices.Length; } }

		/// <summary>
		/// These four do nothing in this stub, whereas Unity computes bounds and normals from the
		/// vertices and uploads the mesh.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void UploadMeshData(bool markNoLongerReadable) { }
		public void Optimize() { }
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public static class Gizmos {
		public static void DrawWireMesh(Mesh mesh, Vector3 position) { }
	}

	/// <summary>Keeps the parameters set on it; state behaviours are held for the host.</summary>
	public class Animator : Component {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public int GetInteger(string name) { return Get<int>(name); }
		public float GetFloat(string name) { return Get<float>(name); }

		internal override Component Copy() {
			Animator copy = (Animator)base.Copy();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}

		T Get<T>(string name) {
			object value;
			return parameters.TryGetValue(name, out value) ? (T)value : default(T);
		}
	}

	public class CanvasRenderer : Component {
		float alpha = 1;

		public void SetAlpha(float alpha) { this.alpha = alpha; }
		public float GetAlpha() { return alpha; }
	}
}
