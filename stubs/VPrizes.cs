// Stand-in for the VPrizes rewards service: the store that the build is for, whether its window shows, and achievements, printed.
using UnityEngine;

public enum VPrizesPlatform { GooglePlayStore, AmazonAppStore, AppleAppStore }

public static class VPrizes {
	public static VPrizesPlatform currentStore = VPrizesPlatform.GooglePlayStore;
	public static bool windowShowing;

	public static bool ShowingWindow() { return windowShowing; }
	public static void PostAchievement(string name, double value) { Engine.Print("Achievement posted: " + name + " " + value); }
}
