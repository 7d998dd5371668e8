/*
 * On start, gets a Google Analytics tracker through JNI from the current Unity activity and sends
 * one sample event. SendEvent wraps the numeric value for Java before calling the tracker.
 */
using UnityEngine;

public class PelnetiaTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        AndroidJavaClass GA = new AndroidJavaClass("com.google.analytics.tracking.android.GoogleAnalytics");
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject ga = GA.CallStatic<AndroidJavaObject>("getInstance", obj);
        AndroidJavaObject m_tracker = ga.Call<AndroidJavaObject>("getTracker", "UA-XXXXXXXX-X");
        SendEvent(12L, m_tracker, "cate", "kill", "Derp");
    }

    public void SendEvent(long val, AndroidJavaObject m_tracker, string category, string action, string label)
    {
        long v = val;
        // Wraps the value in a java.lang.Long object so it crosses JNI as a Java object; for
        // example, 12L becomes a Long holding 12.
        AndroidJavaObject javaVal = new AndroidJavaObject("java.lang.Long", new object[] { v });
        m_tracker.Call("sendEvent", category.ToString(), action, label, javaVal);
    }
}
