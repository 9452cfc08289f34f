/*
 * Runs a single play session of the runner. Awake reads stored preferences to mute sound, pick a
 * coin multiplier and grant a head start in meters, and it also sets the camera follower's
 * distance thresholds. Start then fetches the player controller and applies the base speed, which
 * is scaled by complexityMultiplier. Its public methods handle jumps, pickups, power-ups, crashes
 * and pausing, and every pickup redraws the coin counter. A crash halts the hero, and three
 * seconds later Dead saves the score and coins to PlayerPrefs and loads the GameOver scene, while
 * NextSky crossfades through four sky backgrounds in a fixed cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
public class GameManager : MonoBehaviour {
	public AudioClip sndCoin;
	public AudioClip sndJump;
	public AudioClip sndCrash;
	public AudioClip sndCashBag;
	public GameObject clouds1;
	public GameObject clouds2;
	
	/// <summary>
	/// Head-start distance set in Awake (1000, 250, or 0 when neither counter is positive); it is
	/// added to the camera's distance for the pause text and the final score.
	/// </summary>
	int freemeters;
	
	/// <summary>
	/// Index in GetSky's order (0 to 3), advanced by NextSky with wraparound.
	/// </summary>
	int currentSky;
	
	public GameObject skyDay;
	public GameObject skySunset;
	public GameObject skyNight;
	public GameObject skyViolet;
			
	public GameObject pauseWindow;

	public Transform centerObject;
	
	public tk2dTextMesh textDistancePauseMenu;
	
	public bool canCrashObjects = true;
	
	/// <summary>
	/// Scales every base speed except fastspeed; it is 1 after Awake and becomes 1.05 to 1.4
	/// through SetComplexityLevel.
	/// </summary>
	float complexityMultiplier;
	
	float normalspeed = 100;
	float normalmotospeed = 110;
	float normalcarspeed = 115;
	float fastspeed = 120;
	float crashspeed = 60;
		
	FollowTk2dCamera followtk2dcam;
	
	PlatformerController heroPlatformerController;

	ProceduralLevel proceduralLevel;
	
	public GameObject bottomleft;
	
	public GameObject hero;
	tk2dAnimatedSprite heroAnimation;
	/// <summary>
	/// 0 means on foot; in CrashedWith, 1 restores normalcarspeed and 2 restores normalmotospeed,
	/// and GetPowerUp ignores power-ups while it is 3.
	/// </summary>
	int heroTransport = 0;	
	
	public bool isGamePaused = false;
	
	/// <summary>
	/// Speed saved by PressPause and given back by PressResume.
	/// </summary>
	float currentmultiplierspeed;
	
	public tk2dTextMesh textCoins;	
	
	public GameObject playerobj;
	
	int doublecoinsmultiplier;
	
	/// <summary>
	/// Coins earned in this run; Dead adds them to the stored "gc" total.
	/// </summary>
	int currentCoins = 0;
	
	public virtual void AnimateClouds() {
		// Both cloud layers slide 1200 units left over 60 seconds at a constant rate.
		LeanTween.moveLocal(clouds1, new Vector3(-1200f, 0, 0), 60f, new object[]{"ease", LeanTweenType.linear, "repeat", 0});
		LeanTween.moveLocal(clouds2, new Vector3(-1200f, 0, 0), 60f, new object[]{"ease", LeanTweenType.linear, "repeat", 0});
	}
	
	public virtual void Awake() {
		if (PlayerPrefs.GetInt("soundoff") == 1) (GetComponent("AudioSource") as AudioSource).volume = 0;
		
		// Coins are doubled only when the stored "gdco" value is exactly 528; any other value,
		// including a missing key (read as 0), gives a multiplier of 1.
		if (PlayerPrefs.GetInt("gdco") == 528) doublecoinsmultiplier = 2; else doublecoinsmultiplier = 1;
		
		followtk2dcam = GetComponent(typeof(FollowTk2dCamera)) as FollowTk2dCamera;
		
		followtk2dcam.compLevel1 = 1000;
		followtk2dcam.compLevel2 = 2000;
		followtk2dcam.compLevel3 = 3000;
		followtk2dcam.compLevel4 = 4000;
		followtk2dcam.compLevel5 = 5000;
		followtk2dcam.compLevel6 = 6000;
		followtk2dcam.compLevel7 = 7500;
		followtk2dcam.compLevel8 = 9000;
		
		complexityMultiplier = 1;
		
		heroAnimation = hero.GetComponent(typeof(tk2dAnimatedSprite)) as tk2dAnimatedSprite;
		
		// The pause window starts hidden and only PressPause shows it.
		pauseWindow.active = false;
		
		// "gmhs" is checked before "ghs", and only one use is spent per run. For example, with
		// gmhs=2 and ghs=5, gmhs drops to 1, freemeters becomes 1000 and ghs is left unchanged.
		if (PlayerPrefs.GetInt("gmhs") > 0) {
			PlayerPrefs.SetInt("gmhs", PlayerPrefs.GetInt("gmhs") - 1);
			freemeters = 1000;
			followtk2dcam.freemeters = freemeters;
		} else if (PlayerPrefs.GetInt("ghs") > 0) {
			PlayerPrefs.SetInt("ghs", PlayerPrefs.GetInt("ghs") - 1);
			freemeters = 250;
			followtk2dcam.freemeters = freemeters;
		}
		
		AnimateClouds();
	}
				
	public virtual void JumpAnimEnded() {
		heroAnimation.Play("Run");
	}
					
	
	/// <summary>
	/// Maps level n from 1 to 8 to a multiplier of 1 + 0.05n, and any other n leaves it unchanged.
	/// The new value only takes effect at the next speed change; at level 4 that is 100 × 1.2 = 120
	/// on foot.
	/// </summary>
	public virtual void SetComplexityLevel(int n) {
		switch(n) {
			case 1:
				complexityMultiplier = 1.05f;
				break;
			case 2:
				complexityMultiplier = 1.1f;
				break;
			case 3:
				complexityMultiplier = 1.15f;
				break;
			case 4:
				complexityMultiplier = 1.2f;
				break;
			case 5:
				complexityMultiplier = 1.25f;
				break;
			case 6:
				complexityMultiplier = 1.3f;
				break;
			case 7:
				complexityMultiplier = 1.35f;
				break;
			case 8:
				complexityMultiplier = 1.4f;
				break;
		}
	}
	
	/// <summary>
	/// Puts the hero back on foot and ends flying. Speed resets to the scaled walking speed unless
	/// it is exactly fastspeed, so an active speed boost survives.
	/// </summary>
	public virtual void UseLegs() {
		heroTransport = 0;
		hero.active = true;
		canCrashObjects = true;
		
		if (heroPlatformerController.getOverallSpeedMultiplier() != fastspeed) heroPlatformerController.setOverallSpeedMultiplier(normalspeed * complexityMultiplier);
		heroPlatformerController.SetStopFlying();
	}
	
	public virtual void PlaneIsOut() {
		UseLegs();	
	}
	
	public virtual void  SetFastSpeed() {
		// fastspeed is applied as is, without complexityMultiplier.
		heroPlatformerController.setOverallSpeedMultiplier(fastspeed);
	}
	
	
	public virtual void DoJump() {
		heroAnimation.Play("Jump");
		audio.PlayOneShot(sndJump);
	}
			
	/// <summary>
	/// Coroutine. When canCrashObjects is true, the hero slows to the scaled crashspeed for 0.3
	/// seconds and then gets a transport speed (transport 3 keeps the crash speed). After that, in
	/// every case, control is removed and speed is set to zero.
	/// </summary>
	public virtual IEnumerator CrashedWith(ObstacleType o) {
		heroAnimation.Stop();
		heroAnimation.Play("Fall");
		audio.PlayOneShot(sndCrash);
		if (canCrashObjects) {
			followtk2dcam.Crashed();
			heroPlatformerController.setOverallSpeedMultiplier(crashspeed * complexityMultiplier);
				
			yield return new WaitForSeconds(0.3f);
			
			if (heroTransport == 0) heroPlatformerController.setOverallSpeedMultiplier(normalspeed * complexityMultiplier);
			else if (heroTransport == 1) heroPlatformerController.setOverallSpeedMultiplier(normalcarspeed * complexityMultiplier);
			else if (heroTransport == 2) heroPlatformerController.setOverallSpeedMultiplier(normalmotospeed * complexityMultiplier);
		}
		
		heroPlatformerController.canControl = false;
		heroPlatformerController.setOverallSpeedMultiplier(0);
		
		// WaitForSeconds uses scaled time, so a pause during this wait postpones Dead.
		yield return new WaitForSeconds(3);
				
		Dead();
	}
	
	/// <summary>
	/// Sets the matching ProceduralLevel flag; any value of p other than 0, 1 or 2 is ignored.
	/// </summary>
	public virtual void AddPowerUp(int p) {
		if (p == 0) proceduralLevel.canAddPowerFlash = true;
		else if (p == 1) proceduralLevel.canAddPowerCar = true;
		else if (p == 2) proceduralLevel.canAddPowerMoto = true;
	}
	
	public virtual void GetPowerUp(int p) {
		// Only power-up 0 has an effect here.
		if (heroTransport != 3) {
			switch (p) {
				case 0: 
					SetFastSpeed();
					break;
			}
		}
	}
		
	public virtual void GetCashBag() {
		audio.PlayOneShot(sndCashBag);
		// Pickup values are: cash bag 4, free game coins 50, diamond 10, money 2 and coin 1, each
		// times the multiplier (a doubled diamond gives 20). Commit applies the changed text to
		// the tk2d mesh.
		currentCoins += (4 * doublecoinsmultiplier);
		
		textCoins.text = currentCoins.ToString();
		textCoins.Commit();
	}	
	
	public virtual void GetFreeGameCoins() {
		audio.PlayOneShot(sndCashBag);
		currentCoins += (50 * doublecoinsmultiplier);
		
		textCoins.text = currentCoins.ToString();
		textCoins.Commit();
		AdsManager.ShowChartboost();
	}	
	
	public virtual void GetDiamond() {
		audio.PlayOneShot(sndCashBag);
		currentCoins += (10 * doublecoinsmultiplier);
		
		textCoins.text = currentCoins.ToString();
		textCoins.Commit();
	}	
	
	public virtual void GetMoney() {
		audio.PlayOneShot(sndCashBag);
		currentCoins += (2 * doublecoinsmultiplier);
		
		textCoins.text = currentCoins.ToString();
		textCoins.Commit();
	}	
	
	public virtual void GetCoin() {
		audio.PlayOneShot(sndCoin);
		currentCoins += (1 * doublecoinsmultiplier);
		
		textCoins.text = currentCoins.ToString();
		textCoins.Commit();
	}	
		
	/// <summary>
	/// Does nothing unless the game is paused. The window is moved 5000 units right of center
	/// before it is hidden, and then time, control, the saved speed and the Run animation are
	/// restored.
	/// </summary>
	public virtual void PressResume() {
		if (isGamePaused) {
			isGamePaused = false;
			Vector3 t = pauseWindow.transform.position;
			t.x = centerObject.position.x + 5000;
			pauseWindow.transform.position = t;
			
			pauseWindow.active = false;
			Time.timeScale = 1.0f;
			
			heroPlatformerController.canControl = true;
			heroPlatformerController.setOverallSpeedMultiplier(currentmultiplierspeed);
			heroAnimation.Play("Run");
		}
	}
	
	public virtual void PressNewGame() {
		// timeScale carries across scene loads, so it is reset here; otherwise a game quit from
		// pause would load frozen.
		Time.timeScale = 1.0f;
		Application.LoadLevel("Game");
	}
	
	public virtual void PressMainMenu() {
		Time.timeScale = 1.0f;
		Application.LoadLevel("Menu");
	}
		
	/// <summary>
	/// A timeScale of 0 stops scaled time. The shown distance includes freemeters, so 730 meters
	/// run with a 250 head start shows "Distance: 980m".
	/// </summary>
	public virtual void PressPause() {		
		if (!isGamePaused) {
			Time.timeScale = 0;
			isGamePaused = true;
			
			textDistancePauseMenu.text = "Distance: " + (followtk2dcam.distancemeters+freemeters) + "m";
			textDistancePauseMenu.Commit();

			Vector3 t = pauseWindow.transform.position;
			t.x = centerObject.position.x;
			pauseWindow.transform.position = t;
			pauseWindow.active = true;
			
			// The speed is saved before it is zeroed so that PressResume can restore it.
			currentmultiplierspeed = heroPlatformerController.getOverallSpeedMultiplier();
			heroPlatformerController.canControl = false;
			
			heroPlatformerController.setOverallSpeedMultiplier(0.0f);
			heroAnimation.Stop();			
		}
	}	
		
	/// <summary>
	/// The index order is day, sunset, violet, night, which differs from the order the fields are
	/// declared in; any other index returns null.
	/// </summary>
	public virtual GameObject GetSky(int n) {
	
		switch(n) {
			case 0:
				return skyDay;
			case 1:
				return skySunset;
			case 2:
				return skyViolet;
			case 3:
				return skyNight;
			default:		
				return null;
		}
	}
	
	/// <summary>
	/// currentSky moves forward right away, so a second call during a fade starts a new fade from
	/// the new sky.
	/// </summary>
	public virtual void NextSky() {
		int n = currentSky;
		n++;
		if (n == 4) n = 0;
		StartCoroutine(FadeSky(GetSky(currentSky), 
								  GetSky(n), 
								  2.0f));
			
		currentSky = n;
	}
	
	/// <summary>
	/// The outgoing sky is placed in front at z -0.3 with the incoming sky at -0.1 behind it. Each
	/// one is sent a message to start showing or fading.
	/// </summary>
	public virtual IEnumerator FadeSky(GameObject fromSky, GameObject toSky, float seconds) {
		
		fromSky.active = true;
		
		Vector3 t = fromSky.transform.position;
		t.z = -0.3f;
		fromSky.transform.position = t;
		t = toSky.transform.position;
		t.z = -0.1f;
		toSky.transform.position = t;
		toSky.active = true;
		toSky.SendMessage("ShowIt");
		
		fromSky.SendMessage("FadeOut", seconds);
		
		// Waiting 0.2 seconds less than the fade lets the swap happen before the fade finishes; a
		// fade under 0.2 seconds gives a negative wait, which completes at once.
		yield return new WaitForSeconds(seconds-0.2f);
		
		// The incoming sky takes the front depth, and the old one is disabled and pushed back to z
		// 0.2.
		t = toSky.transform.position;
		t.z = -0.3f;
		toSky.transform.position = t;
		
		fromSky.active = false;
		
		t = fromSky.transform.position;
		t.z = 0.2f;
		fromSky.transform.position = t;
	}
	
	public virtual void Dead() {
		// The final score is the camera's distance plus freemeters, stored as "currentscore" for
		// the GameOver scene. Coins are added to "gc", so 300 stored plus 42 earned gives 342.
		int finalscore = followtk2dcam.distancemeters+freemeters;
		
		PlayerPrefs.SetInt("currentscore", finalscore);
		VPrizes.PostAchievement("highscore", finalscore);

		int gc = PlayerPrefs.GetInt("gc");
		gc += currentCoins;
		PlayerPrefs.SetInt("gc", gc);
	
		Application.LoadLevel("GameOver");
	}
	
	public virtual void FallDown() {
		heroPlatformerController.FallDown();
	}
	
	/// <summary>
	/// Start runs after every Awake, so complexityMultiplier is still 1 here and the starting speed
	/// is 100.
	/// </summary>
	public virtual void Start() {
		
		heroPlatformerController = playerobj.GetComponent("PlatformerController") as PlatformerController;
		heroPlatformerController.setOverallSpeedMultiplier(normalspeed * complexityMultiplier);
		
		proceduralLevel = gameObject.GetComponent(typeof(ProceduralLevel)) as ProceduralLevel;
		
		AdsManager.CacheGameOverAds();
	}	
	
	public virtual void Main() {
	}
}
