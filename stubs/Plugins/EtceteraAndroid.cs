// Stands in for the Prime31 Etcetera plug-in (Android): prints what was asked, nothing else.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isTestMode)
	{
		Debug.Log("EtceteraAndroid.askForReview(" + launchesUntilPrompt + ", " + hoursUntilFirstPrompt + ", " + hoursBetweenPrompts + ", " + title + ", " + message + ", " + isTestMode + ")");
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText)
	{
		Debug.Log("EtceteraAndroid.scheduleNotification(" + secondsFromNow + ", " + title + ", " + subtitle + ", " + tickerText + ")");
	}
}
