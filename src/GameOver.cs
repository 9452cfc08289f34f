/*
 * Shows the results scene. Start reads the "currentscore" saved by the game and the stored
 * "bestscore", saves a new best when the current score is higher, fills both text meshes, shows
 * ads and starts the reveal animation. The animation blinks the title and then slides the score
 * and button panels one at a time to the center's x. The button handlers build share messages and
 * open a web view or email composer for the current store, or they load another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;


[System.Serializable]
public class GameOver : MonoBehaviour {
	public GameObject buttonsView;
	public GameObject bestScore;
	public GameObject yourScore;
	public GameObject gameOverText;
	public Transform centerObject;
	
	public tk2dTextMesh textBestScore;
	public tk2dTextMesh textCurrentScore;
	
	public GameObject playheavencontent;
	
	int currentscore;
	int bestscore;
	
	string sharetext;
	
	bool actionpostFB;
	
	bool actionpostTwitter;
	
	public GameOver() {
	}
	
	/// <summary>
	/// Timeline: after 0.3 seconds the title turns on, then off after 0.5 and on again after 0.5.
	/// The best-score panel, your-score panel and buttons then follow at 0.5-second steps, for 2.8
	/// seconds in total. Only x changes.
	/// </summary>
	public virtual IEnumerator GameOverAnim() {
	
		yield return new WaitForSeconds(0.3f);
		
		gameOverText.active = true;
		
		yield return new WaitForSeconds(0.5f);
		
		gameOverText.active = false;
				
		yield return new WaitForSeconds(0.5f);
		
		gameOverText.active = true;
				
		yield return new WaitForSeconds(0.5f);

		Vector3 t = bestScore.transform.position;
		t.x = centerObject.position.x;
		bestScore.transform.position = t;
				
		yield return new WaitForSeconds(0.5f);
		
		t = yourScore.transform.position;
		t.x = centerObject.position.x;
		yourScore.transform.position = t;
						
		yield return new WaitForSeconds(0.5f);
		
		t = buttonsView.transform.position;
		t.x = centerObject.position.x;
		buttonsView.transform.position = t;

	}
	

	public virtual void Start() {

		currentscore = PlayerPrefs.GetInt("currentscore");
		bestscore = PlayerPrefs.GetInt("bestscore");
		
		// A tie keeps the stored best, and a missing key reads as 0. With a best of 900 and a
		// score of 1200, both texts show "1200m".
		if (currentscore > bestscore) {
			PlayerPrefs.SetInt("bestscore", currentscore);
			bestscore = currentscore;
		}
		
		textBestScore.text = bestscore + "m";
		textBestScore.Commit();
		
		textCurrentScore.text = currentscore + "m";
		textCurrentScore.Commit();
		
		
		
		AdsManager.ShowGameOverAds();
		
		StartCoroutine( GameOverAnim() );
			
	}
	
	public virtual void completionHandler(string error, object result) {
		// Logs the error when there is one, and otherwise logs the result object.
		if (error != null)  Debug.LogError(error); else Prime31.Utils.logObject(result);
	}
	
	public virtual void PostScoreOnFB() {
		if (actionpostFB) {
			
			actionpostFB = false;
		}
	}
	
	
	public virtual string GetShareTwitterString(string t, string link) {
		// Both values are URL-escaped so that spaces, "&" and the "#" hashtag in the text stay
		// inside the query and don't end it early.
		return "http://twitter.com/share?text=" + WWW.EscapeURL(t) + "&url=" + WWW.EscapeURL(link);
	}
	
	public virtual string GetShareFBString(string t, string link) {
		// The text, link and redirect are escaped for the same reason as in the share link above.
		return "https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&description=" + WWW.EscapeURL(t) + "&link=" + WWW.EscapeURL(link) + "&redirect_uri=" + WWW.EscapeURL("http://games.example/fbpage/");
	}
	
	public virtual void PressShareFB() {
		sharetext = "I'm playing Bay Skate, my new high score is " + PlayerPrefs.GetInt("currentscore") +"m, can you beat it? #BaySkate";	
		
		// The suffix and link depend on the store; for any other store nothing is opened.
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlayStore)
			EtceteraAndroid.showWebView(	GetShareFBString(sharetext + " @GooglePlay", "http://bit.ly/1avCU68")	);
		else if (VPrizes.currentStore == VPrizesPlatform.AmazonAppStore)
			EtceteraAndroid.showWebView(	GetShareFBString(sharetext + " @AmazonAppStore", "http://bit.ly/1dO1oQ1")	);
	}
	
	public virtual void TwitterNotAvailableEvent() {
	}
	
	public virtual void PressShareTwitter() {
		sharetext = "I'm playing Bay Skate, my new high score is " + PlayerPrefs.GetInt("currentscore") +"m, can you beat it? #BaySkate";
		
		// Sharing is skipped while VPrizes.ShowingWindow() returns true.
		if (!VPrizes.ShowingWindow()) {
			if (VPrizes.currentStore == VPrizesPlatform.GooglePlayStore)
				EtceteraAndroid.showWebView(	GetShareTwitterString(sharetext + " @GooglePlay", "http://bit.ly/1avCU68")	);
			else if (VPrizes.currentStore == VPrizesPlatform.AmazonAppStore)
				EtceteraAndroid.showWebView(	GetShareTwitterString(sharetext + " @AmazonAppStore", "http://bit.ly/1dO1oQ1")	);
		}
	}
	
	public virtual void loginSucceededTwitter() {
	}
	
	public virtual void PressShareMail() {
		
		// The two email bodies differ only in a query parameter, and stores other than these two
		// get no composer.
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlayStore)
			EtceteraAndroid.showEmailComposer(	string.Empty,
												"I'm addicted to Bay Skate!",
												"I've never had so much fun with an skate game before... you need to check this out! Click here to install: <a href='http://games.example/g/q?=1&p=2' border='0'>Bay Skate<br/><img src='http://games.example/games/bayskate/fbicon.png'/></a>",
											    true
											);
		else if (VPrizes.currentStore == VPrizesPlatform.AmazonAppStore)
			EtceteraAndroid.showEmailComposer(	string.Empty,
												"I'm addicted to Bay Skate!",
												"I've never had so much fun with an skate game before... you need to check this out! Click here to install: <a href='http://games.example/g/q?=1&p=4' border='0'>Bay Skate<br/><img src='http://games.example/games/bayskate/fbicon.png'/></a>",
											    true
											);
	}
	
	public virtual void PressMainMenu() {
		// Stored before loading Menu: 0 here and 1 in PressShop.
		PlayerPrefs.SetInt("mainsection", 0);
		Application.LoadLevel("Menu");
	}
	
	public virtual void PressShop() {
		PlayerPrefs.SetInt("mainsection", 1);
		Application.LoadLevel("Menu");	
	}
	
	public virtual void PressRestart() {
		Application.LoadLevel("Game");
	}
	
	
	public virtual void Update() {
	}
	
	public virtual void Main() {
	}
}
