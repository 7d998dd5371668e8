/*
 * Prepares a race. It refreshes the player record while keeping the locally chosen car, loads
 * friends' data for the play scene, reports the current car and achievement progress to the
 * server, and then loads the play scene asynchronously. Each coroutine starts the next whether or
 * not its request failed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using CwwLib;

public class LoadPlay : MonoBehaviour {
	
	private LogGuy Log;
	
	void Start ()
	{
		Log = GameObject.Find("+LogGuy").GetComponent<LogGuy>();
		Log.Clear();
		Handheld.ClearShaderCache();		
		StartCoroutine(LoadUserInfo());
	}
	
	IEnumerator LoadUserInfo()
	{
		string hash = Cww.Md5Sum(""+Cww.mr.id+Cww.secretKey);
		string post_url = Cww.loaduserinfourl+"facebookId="+WWW.EscapeURL(""+Cww.mr.id)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			// The local car is saved before decoding and written back afterwards, so the server
			// reply does not change it.
			int tmpCar = CoreSetting.curCar;
			Cww.DecryptUserInfo(hs_get.text);
			CoreSetting.curCar = tmpCar;
			CoreSetting.validCar = tmpCar;//by pass
		}
		StartCoroutine(LoadFriendRank());
	}
	
	IEnumerator LoadFriendRank()
	{
		///// friends load in game
		Log.Push("LoadFriendRank");
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		string post_url = Cww.loadbreakfriendurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
			
		WWWForm form = new WWWForm();
		for(int i=0;i<CwwDatabank.friendInGameID.Count;i++)
		{
			Log.Push(i+" "+CwwDatabank.friendInGameID[i]);
			form.AddField("facebookId["+i+"]",CwwDatabank.friendInGameID[i]);
		}
		
		WWW hs_get = new WWW(post_url,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Log.Push(hs_get.error);
			StartCoroutine(UpdateCurrentCar());
		}
		else
		{
			CwwDatabank.tmpTxt = hs_get.text;
			
			Log.Push("Load Completed");
			DecryptBreakFriend(hs_get.text);
			Log.Push("Decrypt Completed");
			StartCoroutine(UpdateCurrentCar());
		}
		
	}
	
	
	IEnumerator UpdateCurrentCar()
	{
		// The car id sits between userId and the secret key in the hash, matching the carId
		// parameter.
		string hash = Cww.Md5Sum(""+Cww.userId+CoreSetting.curCar+Cww.secretKey);
		string post_url = Cww.updatecurcarurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&carId="+WWW.EscapeURL(""+CoreSetting.curCar)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		StartCoroutine(UpdateAchievement());
	}
	IEnumerator UpdateAchievement()
	{
		
		
		WWWForm form = new WWWForm();
		// count is the full array length, but only indices 0, 1, 6, 11, 16, 21 and 26 are sent, so
		// acProgress needs at least 27 entries or this throws.
		form.AddField("count",CwwLib.Cww.acProgress.Length);
		form.AddField("ac0",CwwLib.Cww.acProgress[0]);
		form.AddField("ac1",CwwLib.Cww.acProgress[1]);
		form.AddField("ac6",CwwLib.Cww.acProgress[6]);
		form.AddField("ac11",CwwLib.Cww.acProgress[11]);
		form.AddField("ac16",CwwLib.Cww.acProgress[16]);
		form.AddField("ac21",CwwLib.Cww.acProgress[21]);
		form.AddField("ac26",CwwLib.Cww.acProgress[26]);
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		WWW hs_get = new WWW(Cww.updateachieveurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			// The reply is decoded as showcase data.
			Cww.DecryptShowcase(hs_get.text);
		}
		StartCoroutine(Load());
	}
	IEnumerator Load()
	{
		yield return 0;
		Application.LoadLevelAsync(CoreSceneManager.ScenePlay);
		Handheld.ClearShaderCache();
	}
	
	/////
	/// DecryptFunction
	
	void DecryptBreakFriend(string txt)
	{
		string facebookId = string.Empty;
		string name=string.Empty;
		int followers=0;
		int jumps=0;
		int distance=0;
		
		CwwDatabank.friend.Clear();
		
		string[] carrier = txt.Split("\n"[0]);
		// Rows end in '\n' and columns are tab-separated. The loop stops one short of the last
		// piece, so "r1\nr2\n" splits into three pieces and only r1 and r2 are read; an
		// unterminated last row is skipped as well.
		for(int index = 0;index < carrier.Length-1;index++)
		{
			string[] tempcarrier = null;
				
			tempcarrier = carrier[index].Split("\t"[0]);
			
			// Column 0 is unused; columns 1 to 5 hold id, name, jumps, followers and distance in
			// that order. A row with fewer than six columns, or a non-numeric count, throws.
			facebookId = tempcarrier[1];
			name = tempcarrier[2];
			followers = Convert.ToInt32(tempcarrier[4]);
			jumps = Convert.ToInt32(tempcarrier[3]);
			distance = Convert.ToInt32(tempcarrier[5]);
			
			// The player's own row is left out of the friend list.
			if(facebookId != Cww.mr.id)
				CwwDatabank.friend.Add(new FriendObject(facebookId,name,followers,jumps,distance));
		}
		// Sorts by ascending distance, and equal distances keep their reply order.
		CwwDatabank.friend = CwwDatabank.friend.OrderBy( FriendObject => FriendObject.distance).ToList();
	}
}
