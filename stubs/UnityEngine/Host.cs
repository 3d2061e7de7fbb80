// A stand-in for the Unity engine: the host's side of it, which holds the scene and runs frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Host {
		internal struct Call {
			public MonoBehaviour target;
			public string method;
			public float due;
			public Call(MonoBehaviour target, string method, float due) {
				this.target = target;
				this.method = method;
				this.due = due;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static readonly List<string> sceneNames = new List<string>();
		static readonly List<Action> sceneMakers = new List<Action>();
		internal static int pendingScene = -1;
		internal static Scene activeScene;
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>Adds a scene to the build list, with the code that creates its objects.</summary>
		public static void AddScene(string name, Action create) {
			sceneNames.Add(name);
			sceneMakers.Add(create);
		}

		/// <summary>Empties the world and the build list, as at the program's start.</summary>
		public static void Reset() {
			doomed.AddRange(objects);
			DestroyDoomed();
			invokes.Clear();
			sceneNames.Clear();
			sceneMakers.Clear();
			pendingScene = -1;
			activeScene = new Scene();
			Physics2D.contacts.Clear();
			AudioSource.delayed.Clear();
			// No key held now, nor in the last frame.
			Input.Hold(new KeyCode[0]);
			Input.Hold(new KeyCode[0]);
			Time.Reset();
		}

		/// <summary>Runs one frame with these keys held and this text typed.</summary>
		public static void Frame(IEnumerable<KeyCode> keys = null, string typed = null) {
			Input.Hold(keys ?? new KeyCode[0]);
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken) {
					b.awoken = true;
					Send(b, "Awake");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.awoken && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			InputField.TakeTyped(typed);
			if (Time.timeScale > 0) {
				Time.fixedTime += Time.fixedDeltaTime;
				SendAll("FixedUpdate");
				Physics2D.Step();
			}
			SendAll("Update");
			List<Call> due = invokes.FindAll(c => c.due <= Time.time);
			invokes.RemoveAll(c => c.due <= Time.time);
			foreach (Call c in due) {
				if (c.target != null) {
					Send(c.target, c.method);
				}
			}
			SendAll("LateUpdate");
			Time.Advance();
			AudioSource.StartDelayed();
			DestroyDoomed();
			if (pendingScene >= 0) {
				LoadPending();
			}
		}

		/// <summary>A copy of the scene's objects, which a frame's calls may add to.</summary>
		internal static List<GameObject> Live() { return new List<GameObject>(objects); }

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in Live()) {
				if (go.activeSelf) {
					found.AddRange(go.GetComponents<MonoBehaviour>());
				}
			}
			return found;
		}

		static void SendAll(string message) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b.gameObject.activeInHierarchy) {
					Send(b, message);
				}
			}
		}

		/// <summary>Calls a message by name, private ones included; an error is logged, as in Unity.</summary>
		internal static void Send(MonoBehaviour target, string message, params object[] args) {
			Type type = target.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public
						| BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				}
				messages[key] = method;
			}
			if (method == null) {
				return;
			}
			try {
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		static void DestroyDoomed() {
			while (doomed.Count > 0) {
				GameObject go = doomed[0];
				doomed.RemoveAt(0);
				go.destroyed = true;
				objects.Remove(go);
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
					if (b.awoken) {
						Send(b, "OnDestroy");
					}
				}
			}
		}

		static void LoadPending() {
			int index = pendingScene;
			pendingScene = -1;
			doomed.AddRange(objects.FindAll(go => !go.keptOnLoad));
			DestroyDoomed();
			activeScene = new Scene(sceneNames[index], index);
			sceneMakers[index]();
		}
	}
}
