/*
 * Coroutines that build an MD5 hash from a player value plus a shared key. LoadUserInfo sends the
 * escaped id and the hash in a GET request and logs any error.
 */
using UnityEngine;
using System.Collections;

public class MobileCharging : MonoBehaviour
{
    void Start()
    {
    }

    IEnumerator SetMobileChargingByGame()
    {
        string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.mr.name + CwwLib.Cww.secretKey);
        yield return 0;
    }

    IEnumerator LoadUserInfo()
    {
        string encryptMsg = CwwLib.Cww.Md5Sum(CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
        // The query is appended directly to loaduserinfourl, so that base URL must already end
        // ready for parameters.
        string post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + WWW.EscapeURL(CwwLib.Cww.mr.id) + "&hash=" + encryptMsg;

        WWW hs_get = new WWW(post_url);
        yield return hs_get;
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
