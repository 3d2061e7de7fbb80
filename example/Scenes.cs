/*
 * Registers four scene builders with the host under their scene names, and the host runs a builder
 * each time its scene is loaded. Each builder makes GameObjects through the small helpers at the
 * bottom, attaches the game's components and fills in their fields: templates made with Prefab,
 * clips made by name, and references to other objects made in the same builder. Nothing is loaded
 * from disk, so a clip or sprite carries only a name or is blank. A name given to AddScene is also
 * the string the game's code and Program use with SceneManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list's four scenes, made in code in place of the engine's scene files, with
/// placeholder art: named sounds and blank sprites.
/// </summary>
public static class Scenes {

	/// <summary>
	/// The host keeps names and builders in two parallel lists, so this order sets the build
	/// indices: TitleScreen 0, LevelMain 1, MapScene 2, EndingScene 3.
	/// </summary>
	public static void AddAll() {
		Host.AddScene("TitleScreen", TitleScreen);
		Host.AddScene("LevelMain", LevelMain);
		Host.AddScene("MapScene", MapScene);
		Host.AddScene("EndingScene", EndingScene);
	}

	static void TitleScreen() {
		GameObject menu = Label("Menu", "Space: start, Escape: quit");
		menu.AddComponent<StartGame>();
		menu.AddComponent<ExitGame>();
		Music("TitleSong").AddComponent<MusicController>();
		// These two objects carry no renderer or text, so their position does not matter and they
		// sit at the origin.
		Make("HighScores", 0, 0).AddComponent<HighScoreTable>();
		Make("Timer", 0, 0).AddComponent<Timer>();
		// The label starts empty, and Program.Print skips empty texts, so it shows only once
		// BestTimeTextController writes to it.
		Label("BestTime", "").AddComponent<BestTimeTextController>();
		Make("EventSystem", 0, 0).AddComponent<GameEventSystem>();
	}

	/// <summary>The tutorial: walk about, then Space starts the run.</summary>
	static void LevelMain() {
		GameObject tutorial = Label("Tutorial", "Arrows or WASD walk; Space starts the run");
		tutorial.AddComponent<TutorialStart>();
		tutorial.AddComponent<QuickReset>();
		tutorial.AddComponent<NextLevel>();

		// Tagged Player, with a solid 1 by 1 box rather than a trigger.
		GameObject walker = Sprite(Make("Walker", 0, 0, "Player"));
		Box(walker, 1, 1, false);
		walker.AddComponent<Rigidbody2D>();
		// No animator controller asset exists here, so the IdleScript state behaviour is put
		// straight into the Animator's list.
		walker.AddComponent<Animator>().behaviours.Add(new IdleScript());
		walker.AddComponent<Move2D>();
		walker.AddComponent<CharacterAnimController>();
		// The MainCamera tag is what Camera.main searches for. Without it, main is null and
		// Renderer.isVisible is false for everything.
		Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();

		// Box returns the collider, so .gameObject goes back to the object to add ExitLevel.
		// SceneLevel must match a name passed to AddScene.
		Box(Make("ExitToMap", 4, 0), 1, 3, true).gameObject.AddComponent<ExitLevel>().SceneLevel = "MapScene";
		Box(Make("ExitToEnd", -4, 0), 1, 3, true).gameObject.AddComponent<EndLevelScript>();
	}

	/// <summary>
	/// The level: a bush to the east, a jug to the south, decor to the west with an enemy beyond
	/// the screen's edge, and a guard patrolling across the way north to the goal.
	/// </summary>
	static void MapScene() {
		GameObject level = Make("Level", 0, 0);
		level.AddComponent<GameStateController>();
		level.AddComponent<QuickReset>();
		// The tombstone template is never in the scene itself. It only serves as a source for
		// Instantiate.
		Make("Tombstones", 0, 0).AddComponent<Tombstones>().tombstoneObject = Prefab("Tombstone");
		Music("LevelSong");

		GameObject player = Sprite(Make("Player", 0, 0, "Player"));
		Box(player, 1, 1, false);
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		player.AddComponent<PlayerController>();
		player.AddComponent<StealthController>();
		player.AddComponent<BushScript>();
		// consumeSounds gets three clips, drink1 to drink3, from Sounds.
		HydrationController hydration = player.AddComponent<HydrationController>();
		hydration.dehydrationDeathObject = Prefab("ThirstDeath");
		hydration.consumeSounds = Sounds("drink");
		hydration.criticalSound = new AudioClip("thirst");
		hydration.consumpPerUnit = 2;
		player.AddComponent<WaterJugAudioController>().consumeSounds = Sounds("gulp");
		CaughtScript caught = player.AddComponent<CaughtScript>();
		caught.caughtDeathObject = Prefab("CaughtDeath");
		caught.caughtSound = new AudioClip("caught");
		player.AddComponent<DeathController>();
		player.AddComponent<CharacterAnimController>();

		GameObject cam = Make("Main Camera", 0, 0, "MainCamera");
		cam.AddComponent<Camera>();
		// The camera controller is given the player's Rigidbody2D, kept from the AddComponent call
		// above, not its Transform.
		cam.AddComponent<CameraController>().player = body;

		GameObject bush = Sprite(Make("Bush", 3, 0, "Bush"));
		Box(bush, 1.5f, 1.5f, true);
		bush.AddComponent<Animator>();
		bush.AddComponent<AudioSource>();
		bush.AddComponent<BushAnimatorController>();
		BushAudioController rustle = bush.AddComponent<BushAudioController>();
		rustle.enterSounds = Sounds("rustle");
		rustle.exitSounds = Sounds("rustle");

		GameObject decor = Make("Rock", -3, 0);
		Box(decor, 1, 2, true);
		// Rock never goes through Sprite, so the SpriteRenderer made in this line is its only
		// renderer, and DecorController gets that same one.
		decor.AddComponent<DecorController>().decor = decor.AddComponent<SpriteRenderer>();

		Box(Sprite(Make("Water", 0, -3, "Water")), 0.5f, 0.5f, true);

		// The guard starts on WaypointA at (-4, 5). It patrols to WaypointB at (4, 5), so it
		// crosses x = 0 on the way between the player at the origin and the goal at (0, 10).
		GameObject guard = Sprite(Make("Guard", -4, 5, "Guard"));
		Box(guard, 1, 1, false);
		guard.AddComponent<Rigidbody2D>();
		PatrolAiController patrol = guard.AddComponent<PatrolAiController>();
		patrol.waypoints = new Transform[] { Make("WaypointA", -4, 5).transform, Make("WaypointB", 4, 5).transform };
		patrol.turnSpeed = 360;
		GuardController sight = guard.AddComponent<GuardController>();
		// The vision cone is a separate object at the guard's start. Nothing here makes it a child
		// of the guard.
		sight.visionCone = Make("VisionCone", -4, 5).AddComponent<MeshFilter>();
		sight.exclamation = Prefab("Exclamation");

		// The enemy sits outside the view. At the camera's default orthographicSize of 5 and
		// aspect of 16/9, the view reaches about 8.89 units either side of the camera's x. That is
		// well short of 13 while the camera is at the origin.
		GameObject enemy = Sprite(Make("Enemy", -13, 0));
		Box(enemy, 1, 1, true);
		EnemyMove chase = enemy.AddComponent<EnemyMove>();
		chase.moveSpeed = 3;
		chase.rotationSpeed = 5;
		enemy.AddComponent<EnemyController>();

		Box(Sprite(Make("Goal", 0, 10)), 2, 1, true).gameObject.AddComponent<FinishGame>();

		Label("Time", "").AddComponent<TimerTextController>();
		GameObject bar = Make("WaterBar", 0, 0);
		// Controller and Scrollbar share one object, and Program.Print reports that Scrollbar's
		// size.
		bar.AddComponent<WaterBarController>().waterBar = bar.AddComponent<Scrollbar>();
		GameObject over = Label("GameOverPanel", "GAME OVER - Space: try again");
		// Inactive objects are skipped when the host sends frame calls and by FindObjectsOfType.
		// So this panel neither runs nor prints until something calls SetActive(true) on it.
		over.SetActive(false);
		Make("GameOver", 0, 0).AddComponent<GameOverScreenController>().gameOverPanel = over;

		GameObject panel = Label("NameDialog", "");
		InputField field = panel.AddComponent<InputField>();
		panel.AddComponent<AutoFocus>();
		panel.SetActive(false);
		// The dialog's Text and InputField live on the same panel object, so timeText and
		// nameField both point into that one inactive panel.
		HighScoreDialogue dialogue = Make("HighScoreDialog", 0, 0, "HighScoreDialog").AddComponent<HighScoreDialogue>();
		dialogue.dialog = panel;
		dialogue.timeText = panel.GetComponent<Text>();
		dialogue.nameField = field;
	}

	static void EndingScene() {
		// The label starts with empty text, so Print shows nothing for it until
		// DeathTollController or another script sets it.
		GameObject toll = Label("DeathToll", "");
		toll.AddComponent<CanvasRenderer>();
		toll.AddComponent<DeathTollController>();
		toll.AddComponent<FadeInScript>().fadeSpeed = 0.5f;
		Label("BestTime", "").AddComponent<BestTimeTextController>();
		Label("Restart", "Space: back to the title").AddComponent<RestartGame>();
		Music("EndingSong");
	}

	/// <summary>
	/// The GameObject constructor puts the object straight into the running scene. "Untagged" is
	/// also what a new GameObject carries, so leaving tag out changes nothing.
	/// </summary>
	public static GameObject Make(string name, float x, float y, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Label(string name, string text) {
		GameObject go = Make(name, 0, 0);
		go.AddComponent<Text>().text = text;
		return go;
	}

	/// <summary>
	/// Returns the same object, so it can wrap Make and be passed on to Box in one expression.
	/// </summary>
	static GameObject Sprite(GameObject go) {
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// Returns the collider rather than the object, so callers that add more components go through
	/// its gameObject.
	/// </summary>
	public static Collider2D Box(GameObject go, float width, float height, bool trigger) {
		Collider2D box = go.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The clip holds only the song's name. Every call makes a fresh object named Music, and each
	/// scene gets its own.
	/// </summary>
	static GameObject Music(string song) {
		GameObject go = Make("Music", 0, 0);
		go.AddComponent<AudioSource>();
		go.AddComponent<MusicPlayer>().initSong = new AudioClip(song);
		return go;
	}

	/// <summary>
	/// Components added to the template are copied into each clone that Instantiate makes from it.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject go = GameObject.Prefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		return go;
	}

	/// <summary>
	/// Three clips numbered from 1: "rustle" gives rustle1, rustle2 and rustle3.
	/// </summary>
	static AudioClip[] Sounds(string name) {
		return new AudioClip[] { new AudioClip(name + "1"), new AudioClip(name + "2"), new AudioClip(name + "3") };
	}
}
