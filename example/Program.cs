// The start: does the engine's part, building the Game and GameOver levels in code, and plays the commands typed on its input.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Register must run before Load, because Load looks up the builder in Engine.levels by name and
/// builds nothing for a name it lacks.
/// </summary>
public static class Program {
	public static void Main() {
		Register();
		Engine.Load("Game");
		string line;
		// Reads until the end of input, where ReadLine gives null, and runs each line as one
		// command.
		while ((line = Console.ReadLine()) != null) {
			// A failing command prints its error and the loop goes on. InnerException is taken
			// first because handlers are reached through reflection, which wraps what they throw
			// in a TargetInvocationException.
			try { Run(line); } catch (Exception e) { Engine.Print("Error: " + (e.InnerException ?? e).Message); }
		}
	}

	public static void Register() {
		Engine.levels["Game"] = BuildGame;
		Engine.levels["GameOver"] = BuildGameOver;
	}

	// tap X Y, wait S, screen, or NAME [VALUE] sent to the level's GameManager or GameOver object.
	public static void Run(string line) {
		// RemoveEmptyEntries lets words be split by several spaces, and a blank line gives no
		// words and is skipped.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		if (w[0] == "wait") {
			// Seconds become whole frames of Engine.step, so wait 1 runs 50 frames. A command word
			// with no number throws, and Main prints the error.
			for (int i = (int)Math.Round(Number(w[1]) / Engine.step); i > 0; i--) Engine.Frame();
			return;
		}
		if (w[0] == "screen") {
			// Lists every object of the level with its state, its world position and, where it has
			// a text mesh, its text.
			foreach (GameObject o in Engine.objects) {
				tk2dTextMesh text = o.GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
				Engine.Print(o.name + " " + (o.active ? "active" : "inactive") + " " + o.transform.position + (text == null ? "" : " \"" + text.text + "\""));
			}
			return;
		}
		// A tap hands the point to Gesture.ReportTap. Any other word is sent by name, with the
		// second word or null as its value, to the first object named GameManager or GameOver.
		// With neither present, Find gives null and the call throws.
		if (w[0] == "tap") Gesture.ReportTap(new Vector2(Number(w[1]), Number(w[2])));
		else Engine.objects.Find(o => o.name == "GameManager" || o.name == "GameOver").SendMessage(w[0], w.Length > 1 ? w[1] : null);
		// One frame follows each tap or message, so Update, LateUpdate, due coroutines and any
		// level load that was asked for take effect before the next command.
		Engine.Frame();
	}

	/// <summary>
	/// Invariant culture, so that a decimal point parses the same on any machine.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject o = new GameObject(name);
		// The parent is set before the local position, so the position is relative to the parent.
		// With no parent it is the world position.
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static tk2dTextMesh Text(string name, float x, float y, Transform parent) {
		return Make(name, x, y, parent).AddComponent<tk2dTextMesh>();
	}

	// A tap button of 100x60 that sends its Press handler's name to the target.
	static void Button(string message, float x, float y, Transform parent, GameObject target, Transform camera) {
		GameObject o = Make(message, x, y, parent);
		// The stub's GetBounds halves this size into extents of 50 by 30.
		o.AddComponent<tk2dSprite>().size = new Vector2(100, 60);
		InputTk2dButton b = o.AddComponent<InputTk2dButton>();
		b.messageName = message;
		b.targetObject = target;
		b.tk2dcamera = camera;
	}

	static GameObject Sky(string name, bool active) {
		GameObject o = Make(name, 0, 0);
		// The sky shown first gets z -0.3 and the hidden ones 0.2. SkyCyclesBackToDay expects each
		// sky that takes its turn to end at -0.3.
		o.transform.localPosition = new Vector3(0, 0, active ? -0.3f : 0.2f);
		o.active = active;
		o.AddComponent<tk2dSprite>();
		o.AddComponent<SkyFader>();
		return o;
	}

	static void BuildGame() {
		// Typed messages reach this root through Run's Find. It carries the audio source,
		// GameManager, follower and level together, so one SendMessage reaches all of them.
		GameObject level = Make("GameManager", 0, 0);
		level.AddComponent<AudioSource>();
		GameManager gm = level.AddComponent<GameManager>();
		FollowTk2dCamera follow = level.AddComponent<FollowTk2dCamera>();
		level.AddComponent<ProceduralLevel>();
		// The clips carry only names, which AudioSource.PlayOneShot prints.
		gm.sndCoin = new AudioClip { name = "coin" };
		gm.sndJump = new AudioClip { name = "jump" };
		gm.sndCrash = new AudioClip { name = "crash" };
		gm.sndCashBag = new AudioClip { name = "cashbag" };
		gm.clouds1 = Make("Clouds1", 0, 200);
		gm.clouds2 = Make("Clouds2", 1200, 200);
		gm.skyDay = Sky("SkyDay", true);
		gm.skySunset = Sky("SkySunset", false);
		gm.skyViolet = Sky("SkyViolet", false);
		gm.skyNight = Sky("SkyNight", false);

		GameObject camera = Make("Camera", 0, 0);
		camera.AddComponent<tk2dCamera>();
		follow.tk2dcamera = camera.transform;
		// Center is a child of the camera and moves with it. PauseFreezesAndResumeRestores expects
		// the pause window brought to its x.
		gm.centerObject = Make("Center", 0, 0, camera.transform).transform;
		// The coin text and pause button hang on the camera, so they keep their place relative to
		// it as it follows the player.
		gm.textCoins = Text("Coins", -400, 280, camera.transform);
		Button("PressPause", 400, 280, camera.transform, level, camera.transform);

		// The pause window starts at x 5000, away from the camera's start.
		gm.pauseWindow = Make("PauseWindow", 5000, 0);
		gm.textDistancePauseMenu = Text("PauseDistance", 0, 150, gm.pauseWindow.transform);
		Button("PressResume", 0, 60, gm.pauseWindow.transform, level, camera.transform);
		Button("PressNewGame", 0, -20, gm.pauseWindow.transform, level, camera.transform);
		Button("PressMainMenu", 0, -100, gm.pauseWindow.transform, level, camera.transform);

		// The player starts at y -200, which PlatformerController records as ground in Start.
		gm.playerobj = Make("Player", 0, -200);
		gm.playerobj.AddComponent<PlatformerController>();
		follow.player = gm.playerobj.transform;
		// Hero is the player's child, so it moves with the player.
		gm.hero = Make("Hero", 0, 0, gm.playerobj.transform);
		gm.hero.AddComponent<tk2dAnimatedSprite>();
	}

	static void BuildGameOver() {
		GameObject level = Make("GameOver", 0, 0);
		GameOver go = level.AddComponent<GameOver>();
		GameObject camera = Make("Camera", 0, 0);
		camera.AddComponent<tk2dCamera>();
		// Unlike the Game level, Center here has no parent.
		go.centerObject = Make("Center", 0, 0).transform;
		// The title starts hidden; GameOverShowsScoresAndSlidesIn expects it to appear, hide and
		// appear again.
		go.gameOverText = Make("GameOverTitle", 0, 250);
		go.gameOverText.active = false;
		// The scores and buttons start at x 2000, and the tests expect them to slide to 0.
		go.bestScore = Make("BestScore", 2000, 150);
		go.textBestScore = go.bestScore.AddComponent<tk2dTextMesh>();
		go.yourScore = Make("YourScore", 2000, 50);
		go.textCurrentScore = go.yourScore.AddComponent<tk2dTextMesh>();
		go.buttonsView = Make("Buttons", 2000, 0);
		string[] buttons = { "PressShareFB", "PressShareTwitter", "PressShareMail", "PressMainMenu", "PressShop", "PressRestart" };
		// Buttons are placed 120 apart from x -300: PressShareFB at -300, PressShareTwitter at
		// -180, PressShareMail at -60, and on to PressRestart at 300, all at y -150.
		for (int i = 0; i < buttons.Length; i++) Button(buttons[i], -300 + 120 * i, -150, go.buttonsView.transform, level, camera.transform);
	}
}
