// A stand-in for the Unity engine: time, the keyboard device, the application and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public const float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime here is always 0.02 times timeScale, one fixed step per host frame, unlike
		/// Unity, where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
		public static float time { get; private set; }
		public static float fixedTime { get; internal set; }
		internal static float unscaledTime;

		internal static void Advance() {
			time += deltaTime;
			unscaledTime += fixedDeltaTime;
		}

		internal static void Reset() {
			timeScale = 1;
			time = fixedTime = unscaledTime = 0;
		}
	}

	public enum KeyCode {
		None, Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	/// <summary>The keyboard: the host says which keys are held in each frame.</summary>
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		internal static void Hold(IEnumerable<KeyCode> keys) {
			before = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }

		public static float GetAxis(string axisName) {
			if (axisName == "Horizontal") {
				// Returns exactly -1, 0 or 1 from held keys, unlike Unity's keyboard axes, which
				// ramp toward those values over several frames.
				return Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A);
			}
			if (axisName == "Vertical") {
				return Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup");
		}

		static float Pair(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1 : 0; }
	}

	public static class Application {
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "border");

		/// <summary>Raised by Quit, so that the host stops.</summary>
		public static event Action quitting;

		/// <summary>A folder that exists; the host and tests may point it elsewhere.</summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(path); return path; }
			set { path = value; }
		}

		public static void Quit() {
			if (quitting != null) {
				quitting();
			}
		}
	}

	public static class Debug {
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
