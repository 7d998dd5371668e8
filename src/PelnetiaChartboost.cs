/*
 * Starts the ad SDK on Android and immediately asks for an interstitial.
 */
using UnityEngine;

public class PelnetiaChartboost : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
        ChartboostAndroid.showInterstitial(null);
    }
}
