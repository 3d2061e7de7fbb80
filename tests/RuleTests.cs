/*
 * Checks the game's rules one at a time in small scenes: the high-score table and the tombstone
 * store with their save files, the end of a run being final, thirst measured by distance, and how
 * the walk animation picks its direction and speed. Host.Reset between steps starts the host over
 * while the save folder stays, so each reload reads what the previous step wrote. Writing only a
 * count into a save file checks that a bad or short file loads as empty.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests : World {

	/// <summary>
	/// A fresh host with a title scene holding only the table; the one frame runs the load so the
	/// table reads its file before the checks.
	/// </summary>
	static void HighScores() {
		Host.Reset();
		Load("Title", () => Scenes.Make("HighScores", 0, 0).AddComponent<HighScoreTable>());
		Frames(1);
	}

	[Fact]
	public void HighScoreTableKeepsTheTwentyFastestInOrderInItsFile() {
		HighScores();
		HighScoreTable.AddHighScore("slow", 5);
		HighScoreTable.AddHighScore("first", 3);
		HighScoreTable.AddHighScore("second", 3);
		// The two entries at 3 tie, and the earlier one, first, ranks ahead.
		Assert.Equal("first", HighScoreTable.GetHighScoreName());
		// Times 14 to 30 add 17 entries and fill the twenty places: 3, 3, 5, then 14 through 30.
		for (int i = 14; i <= 30; i++) {
			HighScoreTable.AddHighScore("more", i);
		}
		// A time must beat the slowest entry: 30, equal to it, fails and 29.5 passes; once 1 is
		// added, 30 drops out, 29 is the slowest and 29.5 fails.
		Assert.False(HighScoreTable.IsHighScore(30));
		Assert.True(HighScoreTable.IsHighScore(29.5f));
		HighScoreTable.AddHighScore("fast", 1);
		Assert.False(HighScoreTable.IsHighScore(29.5f));

		// The program starts again and reads the file.
		HighScores();
		Assert.Equal("fast", HighScoreTable.GetHighScoreName());
		Assert.Equal(1, HighScoreTable.GetHighScoreTime());
		Assert.False(HighScoreTable.IsHighScore(29.5f));

		// A count out of range, or a file that ends early, loads an empty table.
		foreach (int count in new[] { 21, 2 }) {
			// Only the four bytes of the count are written: 21 is above the twenty kept, and 2
			// promises entries that do not follow.
			File.WriteAllBytes(Application.persistentDataPath + "/highscores.bsd", BitConverter.GetBytes(count));
			HighScores();
			Assert.Null(HighScoreTable.GetHighScoreName());
		}
	}

	/// <summary>
	/// Starts over with scenes A and B, each holding a Tombstones that places the Tombstone prefab,
	/// loads the named one and runs two frames, one to finish the load and one more.
	/// </summary>
	static void Tombstones(string scene) {
		Host.Reset();
		foreach (string name in new[] { "A", "B" }) {
			Host.AddScene(name, () => {
				Scenes.Make("Tombstones", 0, 0).AddComponent<Tombstones>().tombstoneObject = GameObject.Prefab("Tombstone");
			});
		}
		SceneManager.LoadScene(scene);
		Frames(2);
	}

	[Fact]
	public void TombstonesAreKeptPerSceneCountedTogetherAndClearedForOneScene() {
		Tombstones("A");
		global::Tombstones.AddTombstone(new Vector2(1, 1));
		global::Tombstones.AddTombstone(new Vector2(2, 2));
		// Two stones go to A and one to B; the toll counts all three, while clearing from B
		// removes only B's stone.
		SceneManager.LoadScene("B");
		Frames(2);
		global::Tombstones.AddTombstone(new Vector2(3, 3));
		Assert.Equal(3, global::Tombstones.GetDeathToll());
		global::Tombstones.ClearTombstones();
		Assert.Equal(2, global::Tombstones.GetDeathToll());

		// Reloading A from the file shows its two stones and the toll still counts them, while B
		// shows none.
		Tombstones("A");
		Assert.Equal(2, Named("Tombstone(Clone)").Count);
		Assert.Equal(2, global::Tombstones.GetDeathToll());
		Tombstones("B");
		Assert.Empty(Named("Tombstone(Clone)"));

		// A file holding only a count of 1 and no stone loads as empty, so the toll is 0.
		File.WriteAllBytes(Application.persistentDataPath + "/tombstones.bsd", BitConverter.GetBytes(1));
		Tombstones("A");
		Assert.Equal(0, global::Tombstones.GetDeathToll());
	}

	[Fact]
	public void GameStateEndsOnceAndForGoodUntilANewRunStarts() {
		Load("Level", () => new GameObject("Level").AddComponent<GameStateController>());
		Frames(1);
		int changes = 0;
		GameStateController.GameStateMonitor count = state => changes++;
		GameStateController.OnGameStateChanged += count;
		// Setting the state it already has raises no event.
		GameStateController.CurrentState = GameStateController.State.Playing;
		Assert.Equal(0, changes);
		// Lost ends the run, so the later Won and Playing are ignored.
		GameStateController.CurrentState = GameStateController.State.Lost;
		GameStateController.CurrentState = GameStateController.State.Won;
		GameStateController.CurrentState = GameStateController.State.Playing;
		Assert.Equal(GameStateController.State.Lost, GameStateController.CurrentState);

		// Reloading Level starts a new run at Playing; changes ends at 2, Lost and Won, so this
		// return to Playing raises no event.
		SceneManager.LoadScene("Level");
		Frames(2);
		Assert.Equal(GameStateController.State.Playing, GameStateController.CurrentState);
		GameStateController.CurrentState = GameStateController.State.Won;
		GameStateController.CurrentState = GameStateController.State.Lost;
		GameStateController.OnGameStateChanged -= count;
		Assert.Equal(GameStateController.State.Won, GameStateController.CurrentState);
		Assert.Equal(2, changes);
	}

	[Fact]
	public void HydrationStartsFullDrainsByDistanceButNotInABushAndStaysInBounds() {
		HydrationController thirst = null;
		Load("Level", () => {
			Scenes.Box(Scenes.Make("Bush", 10, 0, "Bush"), 1.5f, 1.5f, true);
			GameObject player = Player(0);
			player.AddComponent<AudioSource>();
			thirst = player.AddComponent<HydrationController>();
			thirst.hydrationMode = HydrationController.Mode.Distance;
			thirst.consumpPerUnit = 5;
		});
		Frames(1);
		Assert.Equal(100, thirst.hydration);
		// Distance mode costs 5 per unit moved: 3 units cost 15, leaving 85.
		thirst.transform.position = new Vector3(3, 0, 0);
		Frames(1);
		Assert.Equal(85, thirst.hydration, 3);
		// The 7 units into the bush at x 10 cost nothing; the next 10 units, to x 20, cost 50,
		// leaving 35.
		thirst.transform.position = new Vector3(10, 0, 0);
		Frames(1);
		Assert.Equal(85, thirst.hydration, 3);
		thirst.transform.position = new Vector3(20, 0, 0);
		Frames(1);
		Assert.Equal(35, thirst.hydration, 3);

		// The setter clamps between 0 and maxHydration, and lowering the maximum clamps the stored
		// value too, so 100 becomes 50.
		thirst.hydration = 130;
		Assert.Equal(100, thirst.hydration);
		thirst.maxHydration = 50;
		Assert.Equal(50, thirst.hydration);
		thirst.hydration = -5;
		Assert.Equal(0, thirst.hydration);
	}

	[Fact]
	public void AnimationFacesByQuarterBandsScalesSpeedAndKeepsItsFacingWhenIdle() {
		// Angles just inside each band's edges, speeds in units a second, and what the animator gets.
		var cases = new (float angle, float speed, int direction, float anim)[] {
			(44, 1, 1, 0.25f), (46, 3.5f, 2, 0.5f), (134, 14, 2, 1), (136, 7, 3, 1),
			(224, 3.5f, 3, 0.5f), (226, 3.5f, 4, 0.5f), (314, 3.5f, 4, 0.5f), (316, 3.5f, 1, 0.5f)
		};
		// Each case moves its own animator along its angle at its speed before every one of 40
		// frames, so the controller meets one step per frame.
		Animator[] animators = new Animator[cases.Length];
		Load("Level", () => {
			for (int i = 0; i < cases.Length; i++) {
				animators[i] = new GameObject("Walker").AddComponent<Animator>();
				animators[i].gameObject.AddComponent<CharacterAnimController>();
			}
		});
		for (int frame = 0; frame < 40; frame++) {
			for (int i = 0; i < cases.Length; i++) {
				float step = cases[i].speed * Time.deltaTime, a = cases[i].angle * Mathf.Deg2Rad;
				animators[i].transform.position += new Vector3(Mathf.Cos(a) * step, Mathf.Sin(a) * step, 0);
			}
			Frames(1);
		}
		for (int i = 0; i < cases.Length; i++) {
			// Speeds 7 and 14 both give 1, so the Speed value stops at 1.
			Assert.Equal(cases[i].anim, animators[i].GetFloat("Speed"), 2);
		}
		// Band edges sit at 45, 135, 225 and 315 degrees: 44 and 316 give 1, 46 and 134 give 2,
		// 136 and 224 give 3, 226 and 314 give 4; after 30 still frames each walker is Idle and
		// keeps its facing.
		Frames(30);
		for (int i = 0; i < cases.Length; i++) {
			Assert.Equal(cases[i].direction, animators[i].GetInteger("Direction"));
			Assert.True(animators[i].GetBool("Idle"));
		}
	}
}
