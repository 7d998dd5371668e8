/*
 * Reads network and phone details from Android system services through Unity's Java bridge. Each
 * call starts from the current activity held by UnityPlayer. Every method checks the platform
 * first and returns a fixed value elsewhere, so editor and desktop runs get false or placeholder
 * strings.
 */
using UnityEngine;

public class PelnetiaCarrierChecker : MonoBehaviour {
    public const string mmc = "520";

    public static bool WifiIsConnected() {
        if (Application.platform == RuntimePlatform.Android) {
            var networkInfo = new AndroidJavaClass("android.net.NetworkInfo");
            var connManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "connectivity");
            // Network type 1 is ConnectivityManager.TYPE_WIFI, so this asks about the Wi-Fi
            // connection only.
            var connManagerRef = connManager.Call<AndroidJavaObject>("getNetworkInfo", 1);
            return connManagerRef.Call<bool>("isConnected");

        }
        return false;
    }

    public static string GetDeviceId() {
        if (Application.platform == RuntimePlatform.Android) {
            var telephonyManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
            // On Android, getDeviceId requires the READ_PHONE_STATE permission.
            string oDeviceId = telephonyManager.Call<string>("getDeviceId");

            return oDeviceId;
        }
        else {
            return "dadada";
        }
    }

    public static string GetCarrier() {
        if (Application.platform == RuntimePlatform.Android) {
            var tim = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
            string oDeviceCarrier = tim.Call<string>("getNetworkOperatorName");

            return oDeviceCarrier;
        }
        else {
            return "dadada";
        }
    }

    public static string GetCountry() {
        if (Application.platform == RuntimePlatform.Android) {
            var timCountry = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
            // getNetworkCountryIso returns a lowercase ISO country code for the registered
            // network. The fallback "us" uses the same form.
            string oDeviceCountry = timCountry.Call<string>("getNetworkCountryIso");

            return oDeviceCountry;
        }
        else {
            return "us";
        }
    }
}
