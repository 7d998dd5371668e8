// Stands in for the Chartboost ads plug-in (Android): prints what was asked, nothing else.
using UnityEngine;

public static class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("ChartboostAndroid.init(" + appId + ", " + appSignature + ", " + shouldRequestInterstitialsInFirstSession + ")");
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("ChartboostAndroid.showInterstitial(" + location + ")");
	}
}
