/*
 * Drives the Game and GameOver levels through Engine.Load and Program.Run and checks object state,
 * PlayerPrefs and the lines Engine printed. Engine, Time, Screen, VPrizes and PlayerPrefs are
 * static and shared. That is why the constructor resets them before each test and the assembly
 * attribute turns off parallel runs, which would mix their state. Waits are counted in frames of
 * 0.02 seconds of scaled time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's levels as the example does: a level loaded, commands run, the printed lines read.
public class GameTests {
	public GameTests() {
		// DeleteAll also rewrites prefs.txt empty, so no value from an earlier test or run is
		// read.
		PlayerPrefs.DeleteAll();
		// Pause tests leave timeScale at 0, which would give every later frame a deltaTime of 0.
		Time.timeScale = 1;
		Screen.width = 960;
		Screen.height = 640;
		VPrizes.currentStore = VPrizesPlatform.GooglePlayStore;
		VPrizes.windowShowing = false;
		Program.Register();
		// Cleared last, so the setup's own printing is not seen by Printed.
		Engine.log.Clear();
	}

	static GameObject Obj(string name) { return Engine.objects.Find(o => o.name == name); }
	/// <summary>
	/// Throws if no object has that name, since Obj then gives null.
	/// </summary>
	static T Get<T>(string name) where T : Component { return Obj(name).GetComponent(typeof(T)) as T; }
	static void Do(params string[] lines) { foreach (string l in lines) Program.Run(l); }
	static float Speed() { return Get<PlatformerController>("Player").getOverallSpeedMultiplier(); }
	/// <summary>
	/// True if any line printed since the last clear contains s.
	/// </summary>
	static bool Printed(string s) { return Engine.log.Exists(l => l.Contains(s)); }

	[Fact]
	public void StartRunUsesOneHeadStartMegaFirst() {
		PlayerPrefs.SetInt("soundoff", 1);
		PlayerPrefs.SetInt("gmhs", 1);
		PlayerPrefs.SetInt("ghs", 1);
		Engine.Load("Game");
		FollowTk2dCamera follow = Get<FollowTk2dCamera>("GameManager");
		Assert.Equal(0, Get<AudioSource>("GameManager").volume);
		Assert.Equal(new[] { 1000, 7500, 9000 }, new[] { follow.compLevel1, follow.compLevel7, follow.compLevel8 });
		Assert.Equal(1000, follow.freemeters);
		Assert.Equal(1, PlayerPrefs.GetInt("ghs"));
		Assert.False(Obj("PauseWindow").active);
		Assert.Equal(100, Speed());
		Assert.True(Printed("Ad cached: game over"));
		// 50 frames at speed 100 move 100 units, which is 10 metres at 10 units a metre. With 1000
		// free metres this gives the 1010 shown.
		Do("wait 1", "PressPause");
		Assert.True(Printed("Distance: 1010m"));
		Assert.True(Obj("Clouds1").transform.position.x < 0);
		Engine.Load("Game");
		Assert.Equal(250, Get<FollowTk2dCamera>("GameManager").freemeters);
		Assert.Equal(0, PlayerPrefs.GetInt("ghs"));
	}

	[Fact]
	public void RunClimbsInDifficultyAtEachThreshold() {
		Engine.Load("Game");
		// 4950 frames move 9900 units, which is 990 metres, and speed stays 100. The 20 metres of
		// wait 2 reach 1010, and UseLegs then gives 105.
		Do("wait 99");
		Do("UseLegs");
		Assert.Equal(100, Speed());
		Do("wait 2", "UseLegs");
		Assert.Equal(1010, Get<FollowTk2dCamera>("GameManager").distancemeters);
		Assert.Equal(Obj("Player").transform.position.x, Obj("Camera").transform.position.x);
		Assert.Equal(105, Speed(), 3);
	}

	[Fact]
	public void SpeedRules() {
		PlayerPrefs.SetInt("gmhs", 1);
		Engine.Load("Game");
		// The test expects UseLegs to give 105 both after level 9 and after level 0.
		Do("wait 0.1", "SetComplexityLevel 9", "UseLegs");
		Assert.Equal(105, Speed(), 3);
		Do("SetComplexityLevel 0", "UseLegs");
		Assert.Equal(105, Speed(), 3);
	}

	[Fact]
	public void PickUpsAddToTheCoinText() {
		Engine.Load("Game");
		// From no coins, the five pick-ups add up to 67 in the text.
		Do("GetCoin", "GetMoney", "GetCashBag", "GetDiamond", "GetFreeGameCoins");
		Assert.Equal("67", Get<tk2dTextMesh>("Coins").text);
		Assert.True(Printed("Sound coin") && Printed("Sound cashbag") && Printed("Ad shown: Chartboost"));
	}

	[Fact]
	public void PowerUpsAndTransport() {
		Engine.Load("Game");
		// The numbers arrive as strings, which Engine.Call converts to AddPowerUp's parameter
		// type.
		Do("AddPowerUp 0", "AddPowerUp 1", "AddPowerUp 2");
		ProceduralLevel level = Get<ProceduralLevel>("GameManager");
		Assert.True(level.canAddPowerFlash && level.canAddPowerCar && level.canAddPowerMoto);
		Do("GetPowerUp 1");
		Assert.Equal(100, Speed());
		Do("GetPowerUp 0");
		Assert.Equal(120, Speed());
		// The hero is hidden and the player lifted first, so the test can see PlaneIsOut show the
		// hero again, keep speed 120 and drop the player to -200.
		Obj("Hero").active = false;
		Obj("Player").transform.position = new Vector3(0, 50, 0);
		Do("PlaneIsOut");
		Assert.True(Obj("Hero").active);
		Assert.Equal(120, Speed());
		Assert.Equal(-200, Obj("Player").transform.position.y);
		Obj("Player").transform.position = new Vector3(0, 50, 0);
		Do("FallDown");
		Assert.Equal(-200, Obj("Player").transform.position.y);
	}

	[Fact]
	public void JumpPlaysJumpThenRun() {
		Engine.Load("Game");
		Do("DoJump", "JumpAnimEnded");
		// The last three lines must come in this order: jump animation, jump sound at full volume,
		// run animation.
		Assert.Equal(new[] { "Hero plays Jump", "Sound jump at volume 1", "Hero plays Run" }, Engine.log.GetRange(Engine.log.Count - 3, 3));
	}

	[Fact]
	public void CrashEndsTheRunAndSavesScoreAndCoins() {
		PlayerPrefs.SetInt("ghs", 1);
		PlayerPrefs.SetInt("gc", 5);
		Engine.Load("Game");
		// The test expects speed 60 right after the crash, 0 by 0.3 seconds with the distance
		// frozen, and GameOver loaded between 3.2 and 3.4 seconds.
		Do("wait 1", "GetCoin", "CrashedWith Barrel");
		int meters = Get<FollowTk2dCamera>("GameManager").distancemeters;
		Assert.True(Printed("Hero plays Fall") && Printed("Sound crash"));
		Assert.Equal(60, Speed());
		Do("wait 0.3");
		Assert.Equal(0, Speed());
		Assert.Equal(meters, Get<FollowTk2dCamera>("GameManager").distancemeters);
		Do("wait 2.9");
		Assert.False(Printed("Level loaded: GameOver"));
		Do("wait 0.2");
		Assert.True(Printed("Level loaded: GameOver"));
		// The saved score is the frozen distance plus 250, and one coin raises the stored 5 to 6.
		Assert.Equal(meters + 250, PlayerPrefs.GetInt("currentscore"));
		Assert.True(Printed("Achievement posted: highscore " + (meters + 250)));
		Assert.Equal(6, PlayerPrefs.GetInt("gc"));
	}

	[Fact]
	public void CrashRules() {
		Engine.Load("Game");
		// Paused time has a deltaTime of 0, so Time.time does not advance and the load waits. It
		// comes within 3.3 seconds after resuming.
		Do("CrashedWith Cone", "PressPause", "wait 5");
		Assert.False(Printed("Level loaded: GameOver"));
		Do("PressResume", "wait 3.3");
		Assert.True(Printed("Level loaded: GameOver"));
		Engine.Load("Game");
		Engine.log.Clear();
		// With canCrashObjects off, speed goes straight to 0, with the same 3.2 to 3.4 second
		// delay.
		Get<GameManager>("GameManager").canCrashObjects = false;
		Do("CrashedWith Oil");
		Assert.Equal(0, Speed());
		Do("wait 2.9");
		Assert.False(Printed("Level loaded: GameOver"));
		Do("wait 0.2");
		Assert.True(Printed("Level loaded: GameOver"));
	}

	[Fact]
	public void PauseFreezesAndResumeRestores() {
		Engine.Load("Game");
		// After a second the camera is 100 units on, yet a tap at the button's camera-local 400
		// 280 still hits it.
		Do("wait 1", "tap 400 280");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Obj("PauseWindow").active);
		Assert.Equal(Obj("Center").transform.position.x, Obj("PauseWindow").transform.position.x, 0);
		Assert.True(Printed("PauseDistance shows: Distance: 10m"));
		// While paused, speed stays 0 through the wait. Tapping resume at 0 60 restores timeScale
		// 1 and speed 100.
		Do("tap 400 280", "wait 1");
		Assert.Equal(0, Speed());
		Do("tap 0 60");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(100, Speed());
		Assert.True(Get<PlatformerController>("Player").canControl);
		Assert.Equal("Hero plays Run", Engine.log[Engine.log.Count - 1]);
	}

	[Fact]
	public void LeaveARunFromThePauseWindow() {
		Engine.Load("Game");
		// 0 -20 is PressNewGame and 0 -100 is PressMainMenu. Both must set timeScale back to 1
		// before loading.
		Do("tap 400 280", "tap 0 -20");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Level loaded: Game", Engine.log.FindLast(l => l.StartsWith("Level")));
		Do("tap 400 280", "tap 0 -100");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Printed("Level loaded: Menu"));
		// Menu has no builder registered, so the load leaves no objects.
		Assert.Empty(Engine.objects);
	}

	[Fact]
	public void SkyCyclesBackToDay() {
		Engine.Load("Game");
		foreach (string sky in new[] { "SkySunset", "SkyViolet", "SkyNight", "SkyDay" }) {
			// Each NextSky and two seconds of fading leave the next sky in the cycle as the only
			// active one.
			Do("NextSky", "wait 2");
			Assert.True(Obj(sky).active);
			Assert.Equal(-0.3f, Obj(sky).transform.position.z);
			Assert.Equal(1, Get<tk2dSprite>(sky).color.a);
			Assert.Equal(1, Engine.objects.FindAll(o => o.name.StartsWith("Sky") && o.active).Count);
		}
		// SkyNight, the sky before SkyDay, has faded to alpha 0.
		Assert.Equal(0, Get<tk2dSprite>("SkyNight").color.a);
		Assert.False(Printed("Error"));
	}

	[Fact]
	public void GameOverShowsScoresAndSlidesIn() {
		PlayerPrefs.SetInt("currentscore", 300);
		PlayerPrefs.SetInt("bestscore", 200);
		Engine.Load("GameOver");
		Assert.Equal(300, PlayerPrefs.GetInt("bestscore"));
		Assert.True(Printed("BestScore shows: 300m") && Printed("YourScore shows: 300m") && Printed("Ad shown: game over"));
		// Cumulative times are 0.4, 0.9, 2.0 and 3.0 seconds. The title shows, hides and shows
		// again, BestScore arrives before YourScore, and then the buttons follow.
		Do("wait 0.4");
		Assert.True(Obj("GameOverTitle").active);
		Do("wait 0.5");
		Assert.False(Obj("GameOverTitle").active);
		Do("wait 1.1");
		Assert.True(Obj("GameOverTitle").active);
		Assert.Equal(0, Obj("BestScore").transform.position.x);
		Assert.Equal(2000, Obj("YourScore").transform.position.x);
		Do("wait 1");
		Assert.Equal(0, Obj("YourScore").transform.position.x);
		Assert.Equal(0, Obj("Buttons").transform.position.x);
	}

	[Fact]
	public void BestScoreIsNeverLowered() {
		PlayerPrefs.SetInt("currentscore", 100);
		PlayerPrefs.SetInt("bestscore", 200);
		Engine.Load("GameOver");
		Assert.Equal(200, PlayerPrefs.GetInt("bestscore"));
		Assert.True(Printed("BestScore shows: 200m") && Printed("YourScore shows: 100m"));
	}

	[Fact]
	public void ShareButtonsOpenWebViewAndMail() {
		PlayerPrefs.SetInt("currentscore", 300);
		Engine.Load("GameOver");
		// wait 3 lets the buttons reach x 0 before taps on PressShareFB, PressShareTwitter and
		// PressShareMail.
		Do("wait 3", "tap -300 -150", "tap -180 -150", "tap -60 -150");
		Assert.True(Printed("Web view: https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&description=I%27m+playing+Bay+Skate%2C+my+new+high+score+is+300m%2C+can+you+beat+it%3F+%23BaySkate+%40GooglePlay&link=http%3A%2F%2Fbit.ly%2F1avCU68"));
		Assert.True(Printed("Web view: http://twitter.com/share?text=I%27m+playing+Bay+Skate%2C+my+new+high+score+is+300m%2C+can+you+beat+it%3F+%23BaySkate+%40GooglePlay&url=http%3A%2F%2Fbit.ly%2F1avCU68"));
		Assert.True(Printed("E-mail: I'm addicted to Bay Skate! | ") && Printed("q?=1&p=2"));
		GameOver gameOver = Get<GameOver>("GameOver");
		// The handler prints its error as an error when one is given, and otherwise the result.
		gameOver.completionHandler("no network", null);
		gameOver.completionHandler(null, "posted");
		Assert.Equal(new[] { "Error: no network", "posted" }, Engine.log.GetRange(Engine.log.Count - 2, 2));
	}

	[Fact]
	public void ShareRulesByStoreAndWindow() {
		Engine.Load("GameOver");
		// With AmazonAppStore, both links must name that store, and the mail must carry p=4.
		// AppleAppStore prints nothing for any of the three. With the window showing, only
		// PressShareFB prints.
		VPrizes.currentStore = VPrizesPlatform.AmazonAppStore;
		Do("PressShareFB", "PressShareTwitter", "PressShareMail");
		Assert.Equal(2, Engine.log.FindAll(l => l.Contains("%40AmazonAppStore") && l.Contains("1dO1oQ1")).Count);
		Assert.True(Printed("q?=1&p=4"));
		VPrizes.currentStore = VPrizesPlatform.AppleAppStore;
		Engine.log.Clear();
		Do("PressShareFB", "PressShareTwitter", "PressShareMail");
		Assert.Empty(Engine.log);
		VPrizes.currentStore = VPrizesPlatform.GooglePlayStore;
		VPrizes.windowShowing = true;
		Do("PressShareTwitter", "PressShareFB");
		Assert.Equal(1, Engine.log.Count);
		Assert.StartsWith("Web view: https://www.facebook.com", Engine.log[0]);
	}

	[Fact]
	public void GameOverButtonsLeaveTheScreen() {
		Engine.Load("GameOver");
		Do("PressShop");
		// PressShop stores mainsection 1 and PressMainMenu stores 0, each before Menu loads.
		Assert.Equal(1, PlayerPrefs.GetInt("mainsection"));
		Assert.Equal("Level loaded: Menu", Engine.log[Engine.log.Count - 1]);
		Engine.Load("GameOver");
		Do("PressMainMenu");
		Assert.Equal(0, PlayerPrefs.GetInt("mainsection"));
		Assert.Equal("Level loaded: Menu", Engine.log[Engine.log.Count - 1]);
		Engine.Load("GameOver");
		Do("PressRestart");
		Assert.Equal("Level loaded: Game", Engine.log.FindLast(l => l.StartsWith("Level")));
	}

	[Fact]
	public void TapInsideAButtonSendsItsMessage() {
		Engine.Load("Game");
		// The pause button spans 350 to 450 and 250 to 310, so taps just past the right and top
		// edges miss and the corner hits.
		Do("tap 450.5 280", "tap 400 310.5");
		Assert.Equal(1, Time.timeScale);
		Do("tap 450 310");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TapRulesOnALargerScreenAndAfterUnload() {
		Screen.width = 1920;
		Screen.height = 1280;
		Engine.Load("Game");
		// On a 1920 by 1280 screen the test expects a pause after these taps, and taps just past
		// 3380 by 1620 to miss.
		Do("tap 3180 1500", "tap 400 280");
		Assert.Equal(0, Time.timeScale);
		Time.timeScale = 1;
		Do("PressResume", "tap 3380 1620.5", "tap 3380.5 1620");
		Assert.Equal(1, Time.timeScale);
		Do("PressMainMenu");
		Engine.log.Clear();
		// Load called OnDisable on every component before clearing, and this tap must neither
		// print nor pause.
		Gesture.ReportTap(new Vector2(3300, 1560));
		Assert.Empty(Engine.log);
		Assert.Equal(1, Time.timeScale);
	}
}
