// A stand-in for the Unity engine: the UI and scene management, as plain objects.
using System;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Scrollbar : Component {
		float _size = 0.2f;

		public float size {
			get { return _size; }
			set { _size = Mathf.Clamp01(value); }
		}
	}

	/// <summary>A text field; while active and focused it takes the text typed in each frame.</summary>
	public class InputField : Component {
		static InputField focused;
		public string text = "";

		public void ActivateInputField() { focused = this; }
		public void Select() { focused = this; }

		internal static void TakeTyped(string typed) {
			if (typed != null && focused != null && focused.gameObject.activeInHierarchy) {
				focused.text += typed;
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name { get; private set; }
		public int buildIndex { get; private set; }

		internal Scene(string name, int buildIndex) : this() {
			this.name = name;
			this.buildIndex = buildIndex;
		}
	}

	/// <summary>Loads a scene of the host's build list at the end of the frame.</summary>
	public static class SceneManager {
		public static Scene GetActiveScene() { return Host.activeScene; }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) {
			Host.pendingScene = sceneBuildIndex;
		}

		/// <summary>By name, or by path: "_scenes/EndingScene" finds EndingScene.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			int index = Host.sceneNames.IndexOf(sceneName.Substring(sceneName.LastIndexOf('/') + 1));
			if (index < 0) {
				throw new ArgumentException("Scene '" + sceneName + "' is not in the build list");
			}
			LoadScene(index, mode);
		}
	}
}
