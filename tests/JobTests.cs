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
}
