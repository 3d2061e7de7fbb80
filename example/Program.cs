using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: makes the scenes, opens the title, then runs frames from standard input. A line
/// names the keys to hold and how many frames to hold them (1 when left out); "type TEXT" types
/// the text in one frame; an empty line is one frame with no key. The screen is printed after each
/// line.
/// </summary>
public static class Program {

	static bool quit;

	public static void Main() {
		Application.quitting += () => quit = true;
		Scenes.AddAll();
		SceneManager.LoadScene("TitleScreen");
		Host.Frame();
		Print();
		string line;
		while (!quit && (line = Console.ReadLine()) != null) {
			Run(line.Trim());
			Print();
		}
	}

	static void Run(string line) {
		if (line.StartsWith("type ")) {
			Host.Frame(null, line.Substring(5));
			return;
		}
		List<string> words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		int frames = 1;
		if (words.Count > 0 && int.TryParse(words[words.Count - 1], out frames)) {
			words.RemoveAt(words.Count - 1);
		} else {
			frames = 1;
		}
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string word in words) {
			KeyCode key;
			if (!Enum.TryParse(word, out key)) {
				Console.WriteLine("no such key: " + word);
				return;
			}
			keys.Add(key);
		}
		for (int i = 0; i < frames && !quit; i++) {
			Host.Frame(keys);
		}
	}

	static void Print() {
		Console.WriteLine("== {0}, {1}", SceneManager.GetActiveScene().name, GameStateController.CurrentState);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
			if (!string.IsNullOrEmpty(text.text)) {
				Console.WriteLine("   {0}: {1}", text.gameObject.name, text.text);
			}
		}
		foreach (Scrollbar bar in UnityEngine.Object.FindObjectsOfType<Scrollbar>()) {
			Console.WriteLine("   {0}: {1:0.00}", bar.gameObject.name, bar.size);
		}
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>()) {
			Vector3 p = r.transform.position;
			Console.WriteLine("   {0} at ({1:0.00}, {2:0.00}) {3}", r.gameObject.name, p.x, p.y, r.enabled ? "shown" : "hidden");
		}
	}
}
