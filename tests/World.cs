using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with its own save folder.</summary>
public abstract class World {

	/// <summary>What the game printed, the stand-in's sound lines among it.</summary>
	protected readonly StringWriter heard = new StringWriter();

	protected World() {
		Console.SetOut(heard);
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
	}

	/// <summary>Builds a one-scene world from the given code and loads it.</summary>
	protected static void Load(string name, Action create) {
		Host.AddScene(name, create);
		SceneManager.LoadScene(name);
		Host.Frame();
	}

	/// <summary>Opens the title as the example does, then presses the keys in turn.</summary>
	protected static void Play(params KeyCode[] keys) {
		Scenes.AddAll();
		SceneManager.LoadScene("TitleScreen");
		Host.Frame();
		Press(keys);
	}

	/// <summary>Holds each key for a frame, then lets it go for a frame.</summary>
	protected static void Press(params KeyCode[] keys) {
		foreach (KeyCode key in keys) {
			Host.Frame(new[] { key });
			Host.Frame();
		}
	}

	protected static string Scene() {
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>The active objects of that name.</summary>
	protected static List<GameObject> Named(string name) {
		List<GameObject> found = new List<GameObject>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			if (t.gameObject.name == name) {
				found.Add(t.gameObject);
			}
		}
		return found;
	}

	/// <summary>A player that can hide in a bush, in a level with a run state.</summary>
	protected static GameObject Player(float x) {
		GameObject player = Scenes.Make("Player", x, 0, "Player");
		Scenes.Box(player, 1, 1, false);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<StealthController>();
		new GameObject("Level").AddComponent<GameStateController>();
		return player;
	}

	protected static void Frames(int count, params KeyCode[] keys) {
		for (int i = 0; i < count; i++) {
			Host.Frame(keys);
		}
	}
}
