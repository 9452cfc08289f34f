// Stand-in for the game's ad service: each call prints the ad that a screen would show or cache.
using UnityEngine;

public static class AdsManager {
	public static void ShowGameOverAds() { Engine.Print("Ad shown: game over"); }
	public static void ShowChartboost() { Engine.Print("Ad shown: Chartboost"); }
	public static void CacheGameOverAds() { Engine.Print("Ad cached: game over"); }
}
