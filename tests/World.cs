using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with its own save folder.</summary>
public abstract class World {

	protected World() {
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
	}

	/// <summary>Builds a one-scene world from the given code and loads it.</summary>
	protected static void Load(string name, Action create) {
		Host.AddScene(name, create);
		SceneManager.LoadScene(name);
		Host.Frame();
	}

	protected static void Frames(int count, params KeyCode[] keys) {
		for (int i = 0; i < count; i++) {
			Host.Frame(keys);
		}
	}
}
