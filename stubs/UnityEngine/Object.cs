// A stand-in for the Unity engine: objects, components and behaviours, kept as plain objects.
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>Copies the template and its components' fields into the running scene.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject can be copied here, and component fields are shallow member
			// copies. Unity also instantiates single components and points references inside the
			// copy at the copy's own parts.
			GameObject source = (GameObject)(Object)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.components.Clear();
			foreach (Component c in source.components) {
				Component clone = c.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return (T)(Object)copy;
		}

		/// <summary>The object goes at the end of the frame; its behaviours get OnDestroy.</summary>
		public static void Destroy(Object obj) {
			// The cast means only whole GameObjects can be destroyed here, while Unity's Destroy
			// also removes a single component.
			GameObject go = (GameObject)obj;
			if (!Host.doomed.Contains(go)) {
				Host.doomed.Add(go);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			((GameObject)obj).keptOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in Host.Live()) {
				if (go.activeSelf) {
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		internal virtual bool IsGone() { return destroyed; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aGone = (object)a == null || a.IsGone();
			bool bGone = (object)b == null || b.IsGone();
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal bool keptOnLoad;
		internal readonly List<Component> components = new List<Component>();

		/// <summary>Makes an object in the running scene.</summary>
		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool inScene) {
			this.name = name;
			AddComponent<Transform>();
			if (inScene) {
				Host.objects.Add(this);
			}
		}

		/// <summary>For the host: a template for Instantiate, never in the scene itself.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed; } }

		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity's SetActive.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }

		internal List<T> GetComponents<T>() where T : Component {
			return components.FindAll(c => c is T).ConvertAll(c => (T)c);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Host.Live().Find(go => go.activeSelf && go.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal override bool IsGone() { return gameObject.destroyed; }
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		/// <summary>Calls the named method once delay seconds of game time have passed.</summary>
		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.Call(this, methodName, Time.time + time));
		}

		public static void print(object message) { System.Console.WriteLine(message); }
	}

	public class StateMachineBehaviour : Object {
	}
}
