// Stands in for the Flurry analytics plug-in (Android): prints what was asked, nothing else.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchaseTracking, bool enableTestAds, bool enableLogging)
	{
		Debug.Log("FlurryAndroid.onStartSession(" + apiKey + ", " + initializeInAppPurchaseTracking + ", " + enableTestAds + ", " + enableLogging + ")");
	}

	public static void setLogEnabled(bool enable)
	{
		Debug.Log("FlurryAndroid.setLogEnabled(" + enable + ")");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("FlurryAndroid.logEvent(" + eventName + ", " + isTimed + ")");
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("FlurryAndroid.endTimedEvent(" + eventName + ")");
	}
}
