/*
 * Plays the game's scenes through the host and checks what a player would meet: scene changes, the
 * run timer, guards, hiding, thirst, deaths, scores and music. Each test either opens the title
 * with Play and drives it with key presses, or builds a small level with Load holding only the
 * components it checks. Frames holds its keys in every frame it runs, while Press holds each key
 * for one frame and releases it for the next, so a Space in Play or Press is a single press taking
 * two frames. Times are counted in frames at 0.02 s each, and a scene load asked for in a frame
 * happens at that frame's end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests : World {

	[Fact]
	public void RunTimerShowsElapsedTimeAndSurvivesSceneLoads() {
		// Reloading Level later runs this code again and adds another Timer, so the single Timer
		// found after the reload shows that only one is kept.
		Load("Level", () => {
			new GameObject("Timer").AddComponent<Timer>();
			new GameObject("Time").AddComponent<Text>().gameObject.AddComponent<TimerTextController>();
		});
		// 50 frames a second; the float sum of the steps may be a millisecond off.
		Frames(3051);
		// 3051 frames of 0.02 s are 61.02 s, shown as minutes, seconds and three decimals.
		Assert.Matches(@"^1:01\.02\d$", Object.FindObjectsOfType<Text>()[0].text);

		SceneManager.LoadScene("Level");
		// These 51 frames bring the total to 3102, which is 62.04 s; the pattern also takes .03
		// for float error, and the time carries on across the load instead of starting again.
		Frames(51);
		Assert.Single(Object.FindObjectsOfType<Timer>());
		Assert.Matches(@"^1:02\.0[34]\d$", Object.FindObjectsOfType<Text>()[0].text);
	}

	[Fact]
	public void TitleStartsWithSpaceAndQuitsWithEscape() {
		Play(KeyCode.Space);
		Assert.Equal("LevelMain", Scene());

		bool quit = false;
		System.Action onQuit = () => quit = true;
		// Application.quitting is static, so the handler comes off again right after the play, or
		// it would stay attached for later tests.
		Application.quitting += onQuit;
		// Reset clears the host, so the second Play starts from the title again rather than from
		// LevelMain.
		Host.Reset();
		Play(KeyCode.Escape);
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void TutorialSpaceOpensTheMapWithTheTimerAtZero() {
		Play(KeyCode.Space);
		// 30 frames are 0.6 s, so the timer has been running in the tutorial before the map opens
		// and sets it back to zero.
		Frames(30);
		Assert.True(Timer.GetElapsed() > 0.5f);
		Frames(1, KeyCode.Space);
		Assert.Equal("MapScene", Scene());
		Assert.Equal(0, Timer.GetElapsed());
	}

	[Fact]
	public void EscapeInTheLevelGoesBackToTheTitle() {
		// Space on the title opens LevelMain and Space there opens MapScene; None spends two idle
		// frames in the level before Escape.
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None, KeyCode.Escape);
		Assert.Equal("TitleScreen", Scene());
	}

	/// <summary>Walks north from the level's start until the guard sees the player.</summary>
	static Vector3 WalkIntoTheGuard() {
		// before is read at the start of each frame, so it holds where the player stood at the
		// start of the frame that ended the run, not after that frame's step.
		Vector3 before;
		do {
			before = Named("Player")[0].transform.position;
			Frames(1, KeyCode.UpArrow);
		} while (GameStateController.CurrentState == GameStateController.State.Playing);
		return before;
	}

	[Fact]
	public void CaughtPlayerTurnsIntoADeathFacingTheirWayWithMusicFadingAndASoundLater() {
		// Space twice passes the title and the tutorial into MapScene, the level with the guard.
		Play(KeyCode.Space, KeyCode.Space);
		Vector3 stood = WalkIntoTheGuard();
		GameObject player = Named("Player")[0];
		GameObject death = Assert.Single(Named("CaughtDeath(Clone)"));
		Assert.Equal(stood, death.transform.position);
		// Direction 2 is facing up, matching the walk north; RuleTests gives band 2 to angles
		// between 45 and 135 degrees.
		Assert.Equal(2, death.GetComponent<Animator>().GetInteger("Direction"));
		Assert.False(player.GetComponent<SpriteRenderer>().enabled);
		Assert.True(MusicPlayer.instance.GetComponent<AudioSource>().volume < 1);

		AudioSource sound = player.GetComponent<AudioSource>();
		Assert.Equal("caught", sound.clip.name);
		// 95 frames are 1.9 s and 105 are 2.1 s after the catch, so the caught sound starts about
		// two seconds in.
		Frames(95);
		Assert.False(sound.isPlaying);
		Frames(10);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void DeathLeavesOneTombstoneSavedForTheSceneAndCountedInTheToll() {
		Play(KeyCode.Space, KeyCode.Space);
		WalkIntoTheGuard();
		Vector3 died = Named("CaughtDeath(Clone)")[0].transform.position;
		// 110 frames are 2.2 s, later than the game-over panel appears in the panel test, so the
		// Space press that follows reloads the level.
		Frames(110);
		Frames(2, KeyCode.Space);
		Assert.Equal(died, Assert.Single(Named("Tombstone(Clone)")).transform.position);

		// The program starts again and reads the file.
		Host.Reset();
		// None leaves two idle frames after MapScene opens before the saved stone is counted.
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None);
		Assert.Single(Named("Tombstone(Clone)"));
		Play(KeyCode.Escape, KeyCode.Space);
		// Escape took the game to the title and Space into LevelMain, whose left exit leads to the
		// ending; the extra frame lets the requested load finish.
		Frames(40, KeyCode.LeftArrow);
		Frames(1);
		Assert.Equal("EndingScene", Scene());
		Assert.Equal("1 PERSON DIED TRYING TO CROSS THE BORDER", Named("DeathToll")[0].GetComponent<Text>().text);
	}

	[Fact]
	public void GuardPatrolsItsWaypointsInALoopTurningTheShortWay() {
		GameObject guard = null;
		Load("Level", () => {
			new GameObject("Level").AddComponent<GameStateController>();
			guard = new GameObject("Guard");
			PatrolAiController patrol = guard.AddComponent<PatrolAiController>();
			patrol.speed = 1;
			patrol.turnSpeed = 90;
			GameObject below = new GameObject("Below");
			below.transform.position = new Vector3(0, -2, 0);
			GameObject right = new GameObject("Right");
			right.transform.position = new Vector3(2, -2, 0);
			patrol.waypoints = new Transform[] { below.transform, right.transform };
		});
		// One turning frame is 90 degrees a second times 0.02 s, which is 1.8 degrees, clockwise
		// from 0 toward the waypoint straight below at 270, giving 358.2; 356.4 would be out of
		// range, so the loading frame does not turn the guard.
		Frames(1);
		float angle = guard.transform.rotation.eulerAngles.z;
		Assert.InRange(angle, 358, 359);
		// 25 frames in all make 45 degrees, which is 315.
		Frames(24);
		Assert.InRange(guard.transform.rotation.eulerAngles.z, 314.5f, 315.5f);
		// After 75 frames the 90-degree turn is done and the guard holds 270.
		Frames(50);
		Assert.InRange(guard.transform.rotation.eulerAngles.z, 269.9f, 270.1f);
		// 75 frames are 1.5 s, and at speed 1 that is 1.5 units down, so the guard walks toward
		// the waypoint while it is still turning.
		Assert.InRange(guard.transform.position.y, -1.55f, -1.45f);

		// Down to the first waypoint, across to the second, then back toward the first.
		Frames(175);
		// 250 frames are 5 s: 2 s down to (0,-2), 2 s across to (2,-2), then 1 s back toward the
		// first waypoint, which puts x at 1.
		Assert.InRange(guard.transform.position.x, 0.9f, 1.1f);
		Assert.InRange(guard.transform.position.y, -2.01f, -1.99f);
	}

	[Fact]
	public void PlayerWalksWithTheCameraSnapsIntoABushAndStandsStillAtGameOver() {
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None);
		Transform player = Named("Player")[0].transform;
		Animator walk = player.GetComponent<Animator>();
		// Five frames of left end at x -1.5 with the camera's x following; Direction 3 is facing
		// left.
		Frames(5, KeyCode.LeftArrow);
		Assert.Equal(-1.5f, player.position.x, 3);
		Assert.Equal(player.position.x, Named("Main Camera")[0].transform.position.x);
		Assert.Equal(3, walk.GetInteger("Direction"));
		// With no key held for 20 frames the player stays put, turns Idle and keeps facing left.
		Frames(20);
		Assert.Equal(-1.5f, player.position.x, 3);
		Assert.True(walk.GetBool("Idle"));
		Assert.Equal(3, walk.GetInteger("Direction"));

		// The walk right stops once the sprite hides, and the player then sits exactly at (3,0,0)
		// rather than partway through a step.
		while (player.GetComponent<SpriteRenderer>().enabled) {
			Frames(1, KeyCode.RightArrow);
		}
		Assert.Equal(new Vector3(3, 0, 0), player.position);
		// Four more frames of right leave the player there; the next two carry it out past x 3.
		Frames(4, KeyCode.RightArrow);
		Assert.Equal(new Vector3(3, 0, 0), player.position);
		Frames(2, KeyCode.RightArrow);
		Assert.True(player.position.x > 3);

		// Once the run is Lost, a held key no longer moves the player.
		GameStateController.CurrentState = GameStateController.State.Lost;
		Vector3 at = player.position;
		Frames(3, KeyCode.RightArrow);
		Assert.Equal(at, player.position);
	}

	[Fact]
	public void WalkerMovesWithTheKeysAndFlipsWhenItTurns() {
		Play(KeyCode.Space);
		Transform walker = Named("Walker")[0].transform;
		// 10 frames are 0.2 s and carry the walker 0.8 left, so it walks at 4 units a second; a
		// negative x scale mirrors it.
		Frames(10, KeyCode.A);
		Assert.Equal(-0.8f, walker.position.x, 3);
		Assert.Equal(-1, walker.localScale.x);
		// 0.1 s up gives y 0.4, and the 10 frames of D undo the 0.8 to the left.
		Frames(5, KeyCode.UpArrow);
		Frames(10, KeyCode.D);
		Assert.Equal(new Vector3(0, 0.4f, 0), walker.position);
		Assert.Equal(1, walker.localScale.x);
	}

	[Fact]
	public void BushHidesThePlayerFromThirstAndRustlesAndDecorDrawsAboveThePlayer() {
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None);
		GameObject player = Named("Player")[0];
		Animator bush = Named("Bush")[0].GetComponent<Animator>();
		Frames(8, KeyCode.RightArrow);
		Assert.False(player.GetComponent<SpriteRenderer>().enabled);
		Assert.True(bush.GetBool("hidden"));
		Assert.Contains("sound: rustle", heard.ToString());
		// Read once inside the bush; 20 frames later it is unchanged, so thirst does not drain
		// while hiding.
		float water = player.GetComponent<HydrationController>().hydration;
		Frames(20);
		Assert.Equal(water, player.GetComponent<HydrationController>().hydration);

		Renderer decor = Named("Rock")[0].GetComponent<Renderer>();
		// The rock's order turns 1 on the walk back after the player has left the bush, and
		// returns to 0 after eight more frames left.
		while (decor.sortingOrder == 0) {
			Frames(1, KeyCode.LeftArrow);
		}
		Assert.True(player.GetComponent<SpriteRenderer>().enabled);
		Assert.False(bush.GetBool("hidden"));
		Assert.Equal(1, decor.sortingOrder);
		Frames(8, KeyCode.LeftArrow);
		Assert.Equal(0, decor.sortingOrder);
	}

	[Fact]
	public void GuardSeesAVisiblePlayerOnceButNotAHiddenOne() {
		GameObject guard = null, player = null;
		Load("Level", () => {
			// The player's box spans x 1.5 to 2.5 and the bush's 2.25 to 3.75, so they overlap and
			// the player starts hidden.
			player = Player(2);
			Scenes.Box(Scenes.Make("Bush", 3, 0, "Bush"), 1.5f, 1.5f, true);
			guard = Scenes.Make("Guard", 20, 0);
			GuardController sight = guard.AddComponent<GuardController>();
			sight.visionCone = new GameObject("Cone").AddComponent<MeshFilter>();
			sight.exclamation = GameObject.Prefab("Exclamation");
		});
		int caught = 0;
		GuardController.OnCaughtListener listener = g => caught++;
		GuardController.OnCaughtEvent += listener;
		Frames(1);
		guard.transform.position = Vector3.zero;
		Frames(5);
		Assert.Equal(0, caught);
		Assert.Equal(31, guard.GetComponent<GuardController>().visionCone.mesh.vertexCount);

		// At x 1 the box spans 0.5 to 1.5 and no longer reaches the bush at 2.25; over five frames
		// the event is raised once, not once a frame.
		player.transform.position = new Vector3(1, 0, 0);
		Frames(5);
		GuardController.OnCaughtEvent -= listener;
		Assert.Equal(1, caught);
		Assert.Single(Named("Exclamation(Clone)"));
		Assert.Equal(GameStateController.State.Lost, GameStateController.CurrentState);
	}

	[Fact]
	public void EnemyOnScreenChasesAndCatchesThePlayerUnlessHiding() {
		GameObject player = null;
		Load("Level", () => {
			// Player and bush share the origin, so the player is hidden from the start.
			player = Player(0);
			Scenes.Box(Scenes.Make("Bush", 0, 0, "Bush"), 1.5f, 1.5f, true);
			Scenes.Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();
			foreach (GameObject enemy in new[] { Scenes.Make("Near", 4, 0), Scenes.Make("Far", 20, 0) }) {
				enemy.AddComponent<SpriteRenderer>();
				Scenes.Box(enemy, 1, 1, true);
				enemy.AddComponent<EnemyMove>().moveSpeed = 5;
				enemy.AddComponent<EnemyController>();
			}
		});
		// 50 frames are 1 s; at 5 units a second Near covers its 4 units to the player, while Far,
		// 20 units out, does not move.
		Frames(50);
		Assert.True(Named("Near")[0].transform.position.magnitude < 0.1f);
		Assert.Equal(new Vector3(20, 0, 0), Named("Far")[0].transform.position);
		Assert.Equal(GameStateController.State.Playing, GameStateController.CurrentState);

		// At x -3 the player's box, -3.5 to -2.5, is clear of the bush's -0.75 to 0.75, so the
		// chase ends in a catch.
		player.transform.position = new Vector3(-3, 0, 0);
		Frames(50);
		Assert.Equal(GameStateController.State.Lost, GameStateController.CurrentState);
	}

	[Fact]
	public void ThirstDrainsAJugRefillsAndDryingOutLosesTheGame() {
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None);
		GameObject player = Named("Player")[0];
		HydrationController thirst = player.GetComponent<HydrationController>();
		AudioSource source = player.GetComponent<AudioSource>();
		Scrollbar bar = Named("WaterBar")[0].GetComponent<Scrollbar>();
		// 1900 frames are 38 s; hydration falls from 100 to about 24, roughly 2 a second, and the
		// bar's size follows as hydration over 100.
		Frames(1900);
		Assert.InRange(thirst.hydration, 23.5f, 24.5f);
		Assert.InRange(bar.size, 0.235f, 0.245f);
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal("thirst", source.clip.name);

		// Ten frames holding down take the jug, which is gone afterwards; hydration rises to 73 or
		// 74 and the thirst loop stops, but the bar is still below 0.5 and only matches after 30
		// more frames.
		Frames(10, KeyCode.DownArrow);
		Assert.Empty(Named("Water"));
		Assert.InRange(thirst.hydration, 73, 74);
		Assert.False(source.isPlaying);
		Assert.Contains("sound: drink", heard.ToString());
		Assert.True(bar.size < 0.5f);
		Frames(30);
		Assert.InRange(bar.size, thirst.hydration / 100 - 0.001f, thirst.hydration / 100 + 0.001f);

		// Another 38 s at about 2 a second drains the 73 or so left, ending the run with a thirst
		// death.
		Frames(1900);
		Assert.Equal(GameStateController.State.Lost, GameStateController.CurrentState);
		Assert.Single(Named("ThirstDeath(Clone)"));
		Assert.False(player.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void GameOverPanelShowsAfterItsDelayAndSpaceReloadsTheLevelWithTheMusicUp() {
		Play(KeyCode.Space, KeyCode.Space);
		WalkIntoTheGuard();
		// 95 frames, 1.9 s after the catch, no panel is up; by 105 frames, 2.1 s, one is.
		Frames(95);
		Assert.Empty(Named("GameOverPanel"));
		Frames(10);
		Assert.Single(Named("GameOverPanel"));
		// Space on the panel reloads the level and undoes the catch, including its fade of the
		// music.
		Frames(2, KeyCode.Space);
		Assert.Equal(Vector3.zero, Named("Player")[0].transform.position);
		Assert.Equal(GameStateController.State.Playing, GameStateController.CurrentState);
		Assert.Equal(1, MusicPlayer.instance.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void FastTimeIsNamedAndSavedWhileASlowOneGoesStraightToTheEnding() {
		Play(KeyCode.Space, KeyCode.Space);
		// Past the guard's back to the goal.
		Frames(65);
		Frames(35, KeyCode.UpArrow);
		// The dialog shows the run's time, and the same string later appears in the ending's best
		// line.
		string time = Assert.Single(Named("NameDialog")).GetComponent<Text>().text;
		float elapsed = Timer.GetElapsed();
		// Return with an empty name leaves the dialog open, and the unchanged elapsed time shows
		// the timer stays stopped.
		Frames(1, KeyCode.Return);
		Assert.Single(Named("NameDialog"));
		Assert.Equal(elapsed, Timer.GetElapsed());
		// Text typed in this frame goes to the focused input field; the two frames of Return then
		// submit the name.
		Host.Frame(null, "Ann");
		Frames(2, KeyCode.Return);
		Assert.Equal("EndingScene", Scene());
		Assert.Equal("Best: " + time + " Ann", Named("BestTime")[0].GetComponent<Text>().text);

		// Twenty entries at 0.5 s fill the table, which keeps twenty, so the next run's slower
		// time is no high score and goes straight to the ending.
		for (int i = 0; i < 20; i++) {
			HighScoreTable.AddHighScore("Bo", 0.5f);
		}
		// From the ending, each Space moves on in turn: to the title, the tutorial, then the map.
		Press(KeyCode.Space, KeyCode.Space, KeyCode.Space);
		Frames(65);
		Frames(35, KeyCode.UpArrow);
		Assert.Equal("EndingScene", Scene());
		Assert.Equal("Best: 0:00.500 Bo", Named("BestTime")[0].GetComponent<Text>().text);
	}

	[Fact]
	public void LevelExitsLoadTheMapOnOneSideAndTheEndingOnTheOther() {
		// In LevelMain, 40 frames of right reach the map and 40 of left reach the ending; Reset
		// lets the second run start from the title again.
		Play(KeyCode.Space);
		Frames(40, KeyCode.RightArrow);
		Assert.Equal("MapScene", Scene());
		Host.Reset();
		Play(KeyCode.Space);
		Frames(40, KeyCode.LeftArrow);
		Assert.Equal("EndingScene", Scene());
	}

	[Fact]
	public void EndingFadesInAndSpaceGoesBackToTheTitle() {
		// Play with no keys only opens the title; the title acts on Space in the first of the 41
		// frames, leaving 40 frames of left in LevelMain, as in the exit test.
		Play();
		// Space held on from the title skips neither the tutorial nor the ending.
		Frames(41, KeyCode.LeftArrow, KeyCode.Space);
		Assert.Equal("EndingScene", Scene());
		// 50 frames are 1 s, by which the toll text is about half faded in.
		Frames(50);
		Assert.InRange(Named("DeathToll")[0].GetComponent<CanvasRenderer>().GetAlpha(), 0.45f, 0.55f);
		Frames(3, KeyCode.Space);
		Assert.Equal("TitleScreen", Scene());
	}

	[Fact]
	public void OneMusicPlayerTakesEachScenesSongFadesAndKeepsASetVolume() {
		// None spends two idle frames on the title.
		Play(KeyCode.None);
		AudioSource music = MusicPlayer.instance.GetComponent<AudioSource>();
		Assert.Equal("TitleSong", music.clip.name);
		// Play loads the title again and walks to the map, yet the AudioSource found earlier now
		// holds LevelSong and only one Music object exists, so one player is kept across the
		// loads.
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None, KeyCode.None);
		Assert.Equal("LevelSong", music.clip.name);
		Assert.Single(Named("Music"));

		MusicPlayer.FadeOutSong();
		// 25 frames are 0.5 s.
		Frames(25);
		Assert.Equal(0.5f, music.volume, 2);
		MusicPlayer.FadeInSong();
		Frames(25);
		Assert.Equal(0.5f, music.volume, 2);
		MusicPlayer.SetSongVolume(0.3f);
		Frames(10);
		// The set volume still holds after 10 frames.
		Assert.Equal(0.3f, music.volume);
		MusicPlayer.StopSong();
		Assert.False(music.isPlaying);
	}
}
