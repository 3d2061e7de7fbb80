using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests : World {

	[Fact]
	public void RunTimerShowsElapsedTimeAndSurvivesSceneLoads() {
		Load("Level", () => {
			new GameObject("Timer").AddComponent<Timer>();
			new GameObject("Time").AddComponent<Text>().gameObject.AddComponent<TimerTextController>();
		});
		// 50 frames a second; the float sum of the steps may be a millisecond off.
		Frames(3051);
		Assert.Matches(@"^1:01\.02\d$", Object.FindObjectsOfType<Text>()[0].text);

		SceneManager.LoadScene("Level");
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
		Application.quitting += onQuit;
		Host.Reset();
		Play(KeyCode.Escape);
		Application.quitting -= onQuit;
		Assert.True(quit);
	}

	[Fact]
	public void TutorialSpaceOpensTheMapWithTheTimerAtZero() {
		Play(KeyCode.Space);
		Frames(30);
		Assert.True(Timer.GetElapsed() > 0.5f);
		Frames(1, KeyCode.Space);
		Assert.Equal("MapScene", Scene());
		Assert.Equal(0, Timer.GetElapsed());
	}

	[Fact]
	public void EscapeInTheLevelGoesBackToTheTitle() {
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None, KeyCode.Escape);
		Assert.Equal("TitleScreen", Scene());
	}

	/// <summary>Walks north from the level's start until the guard sees the player.</summary>
	static Vector3 WalkIntoTheGuard() {
		Vector3 before;
		do {
			before = Named("Player")[0].transform.position;
			Frames(1, KeyCode.UpArrow);
		} while (GameStateController.CurrentState == GameStateController.State.Playing);
		return before;
	}

	[Fact]
	public void CaughtPlayerTurnsIntoADeathFacingTheirWayWithMusicFadingAndASoundLater() {
		Play(KeyCode.Space, KeyCode.Space);
		Vector3 stood = WalkIntoTheGuard();
		GameObject player = Named("Player")[0];
		GameObject death = Assert.Single(Named("CaughtDeath(Clone)"));
		Assert.Equal(stood, death.transform.position);
		Assert.Equal(2, death.GetComponent<Animator>().GetInteger("Direction"));
		Assert.False(player.GetComponent<SpriteRenderer>().enabled);
		Assert.True(MusicPlayer.instance.GetComponent<AudioSource>().volume < 1);

		AudioSource sound = player.GetComponent<AudioSource>();
		Assert.Equal("caught", sound.clip.name);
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
		Frames(110);
		Frames(2, KeyCode.Space);
		Assert.Equal(died, Assert.Single(Named("Tombstone(Clone)")).transform.position);

		// The program starts again and reads the file.
		Host.Reset();
		Play(KeyCode.Space, KeyCode.Space, KeyCode.None);
		Assert.Single(Named("Tombstone(Clone)"));
		Play(KeyCode.Escape, KeyCode.Space);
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
		Frames(1);
		float angle = guard.transform.rotation.eulerAngles.z;
		Assert.InRange(angle, 358, 359);
		Frames(24);
		Assert.InRange(guard.transform.rotation.eulerAngles.z, 314.5f, 315.5f);
		Frames(50);
		Assert.InRange(guard.transform.rotation.eulerAngles.z, 269.9f, 270.1f);
		Assert.InRange(guard.transform.position.y, -1.55f, -1.45f);

		// Down to the first waypoint, across to the second, then back toward the first.
		Frames(175);
		Assert.InRange(guard.transform.position.x, 0.9f, 1.1f);
		Assert.InRange(guard.transform.position.y, -2.01f, -1.99f);
	}
}
