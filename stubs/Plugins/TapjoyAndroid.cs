// Stands in for the Tapjoy offers plug-in (Android): prints what was asked, nothing else.
using UnityEngine;

public static class TapjoyAndroid
{
	public static void init(string appId, string secretKey, bool enableLogging)
	{
		Debug.Log("TapjoyAndroid.init(" + appId + ", " + secretKey + ", " + enableLogging + ")");
	}

	public static void setUserId(string userId)
	{
		Debug.Log("TapjoyAndroid.setUserId(" + userId + ")");
	}

	public static void showOffers()
	{
		Debug.Log("TapjoyAndroid.showOffers()");
	}
}
