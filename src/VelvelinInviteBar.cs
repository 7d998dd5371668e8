/*
 * Invites one Facebook friend: pressing it raises achievement counters, posts all of them to the
 * server and opens an app-request dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VelvelinInviteBar : CwwBtn0
{
	public GameObject face;
	public TextMesh name;
	public string facebookId;

	public override void Shake()
	{
		base.Shake();
		// The target id is wrapped in brackets to form a one-element list.
		Dictionary<string, string> p = new Dictionary<string, string>{
			{ "app_id", CwwLib.Cww.appId },
			{ "message", "Your friend invite you to play Car Wow!!" },
			{ "to", "[" + facebookId + "]" },
			{ "title", "Let's play Car Wow!!" }
		};
		StartCoroutine(FriendInvited());
		FacebookCombo.showDialog ("apprequests", p);
	}
	
	IEnumerator FriendInvited()
	{
		// The counters rise when the button is pressed, before the dialog result is known.
		for (int i = 16; i <= 20; i++)
			CwwLib.Cww.acProgress[i]++;
		
		var form = new WWWForm();
		for (int i = 0; i < CwwLib.Cww.acProgress.Length; i++)
		{
			form.AddField("achieveProgress[" + i + "]", CwwLib.Cww.acProgress[i]);
		}
		// The request is signed with an MD5 of the user id joined with the key.
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		var post_url = new WWW(CwwLib.Cww.updateachieveurl + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId) + "&hash=" + hash, form);


		yield return post_url;

		// On failure the error is only logged, and the counters keep their raised values.
		if (post_url.error != null)
		{
			Debug.Log(post_url.error);
		}
		else
		{
			CwwLib.Cww.DecryptShowcase(post_url.text);
		}
        yield return 0;	
	}
}
