// Plain stand-in for the AdMob Android plugin: no ads are served, each call prints what it did.
using System;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }
public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroidManager {
#pragma warning disable 67
	public static event Action receivedAdEvent;
#pragma warning restore 67
}

public static class AdMobAndroid {
	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) {
		Debug.Log("AdMob: banner " + type + " at " + placement);
	}
	public static void hideBanner(bool shouldHide) { Debug.Log("AdMob: banner hidden " + shouldHide); }
	public static void requestInterstital(string adUnitId) { Debug.Log("AdMob: interstitial requested"); }
	public static void displayInterstital() { Debug.Log("AdMob: interstitial shown"); }
}
