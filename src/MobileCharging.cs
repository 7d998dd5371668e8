using UnityEngine;
using System.Collections;

public class MobileCharging : MonoBehaviour
{
    void Start()
    {
    }

    IEnumerator SetMobileChargingByGame()
    {
        string hash = VelvelinLib.Velvelin.Md5Sum(VelvelinLib.Velvelin.mr.name + VelvelinLib.Velvelin.secretKey);
        yield return 0;
    }

    IEnumerator LoadUserInfo()
    {
        string encryptMsg = VelvelinLib.Velvelin.Md5Sum(VelvelinLib.Velvelin.mr.id + VelvelinLib.Velvelin.secretKey);
        // Assumes loaduserinfourl already ends in '?' or '&'; only the id is URL-escaped.
        string post_url = VelvelinLib.Velvelin.loaduserinfourl + "facebookId=" + WWW.EscapeURL(VelvelinLib.Velvelin.mr.id) + "&hash=" + encryptMsg;

        WWW hs_get = new WWW(post_url);
        yield return hs_get;
        // Failures are only logged; the response body is never read.
        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
        }
    }

    private string Md5()
    {
        return "TE";
    }
}
