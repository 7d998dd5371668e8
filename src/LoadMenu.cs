/*
 * Loads player and game data before the main menu. Start reads local settings and begins
 * VersionCheck. When the client version is current, LoadMyFace starts three Facebook requests, and
 * the getMe callback starts a fixed chain of coroutines. Each coroutine makes one HTTP request to
 * a Cww URL, passes the reply to a matching Cww.Decrypt method and then starts the next step,
 * whether or not its request failed. The chain ends in LoadSceneMain, which waits until both
 * Facebook flags in condition are true, saves settings and opens the menu scene. Most requests
 * carry an MD5 of concatenated values ending in Cww.secretKey.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using CwwLib;

public class LoadMenu : MonoBehaviour {
	/// <summary>
	/// Public and never looked up in this class, so it must be set on the component before Start
	/// runs.
	/// </summary>
	public LogGuy Log;
	
	/// <summary>
	/// Holds the text of the latest reply stored by a step; each step that sets it overwrites the
	/// previous value.
	/// </summary>
	private string cache = string.Empty;
	/// <summary>
	/// One flag per awaited Facebook request, which LoadSceneMain waits on: index 0 for getMe,
	/// index 1 for getFriends.
	/// </summary>
	private List<bool> condition;
	
	private string[] buffer;
	
	private bool changeRdy;
	
	public bool[] completedFlag = new bool[5];
	
	void Start ()
	{
		Log.Clear();
		
		Handheld.ClearShaderCache();
		
		CoreSetting.CatchNativeResolution();
		
		CoreSetting.IfRunFirstTime();
		CoreSetting.Load();
		CoreSetting.LoadLocal();
		CoreSetting.Populate();
		
		
		changeRdy = false;
		
		condition = new List<bool>();
		
		StartCoroutine(VersionCheck());
	}
	System.Collections.IEnumerator VersionCheck()
	{
		Log.Push(Cww.versioncheckerurl);
		string post_url = Cww.versioncheckerurl;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
			// On a network error the check starts again at once, with no delay or limit, until a
			// reply arrives.
			StartCoroutine(VersionCheck());
		} else {
			cache = hs_get.text;
			Log.Push(cache);
			// The reply is tab-separated: field 0 is the host, field 1 the latest version and
			// field 2 the update URL. A reply with no tab throws IndexOutOfRangeException when
			// s[1] is read.
			string[] s = cache.Split("\t"[0]);
			Cww.host = s[0];
			// InvariantCulture makes "1.3" parse with a dot as the decimal point whatever the
			// device locale is. With Cww.version at 1.2 and a reply of "1.3", the URL opens and
			// loading stops here; with "1.2" or lower, the Facebook step runs.
			if(Cww.version<Convert.ToDouble(s[1], System.Globalization.CultureInfo.InvariantCulture))
			{
				Application.OpenURL(s[2]);
			}
			else
				StartCoroutine(LoadMyFace());
		}
		
	}
	IEnumerator LoadMyFace()
	{
		// Each flag is appended before its request, so the index that its callback writes already
		// exists.
		condition.Add(false);
		
		Facebook.instance.getMe(OnGetMeComplete);
		
		condition.Add(false);
		
		Facebook.instance.getFriends(OnGetFriendsComplete);
		
		// This FQL query has no flag, so nothing waits for it; later friend-rank steps send
		// whatever friendInGameID holds when they run.
		Facebook.instance.graphRequest("/fql?q=SELECT+uid+FROM+user+WHERE+is_app_user=1+AND+uid+IN+(SELECT+uid2+FROM+friend+WHERE+uid1=me())",OnGetFriendsApp);
		
		yield return 0;
	}
	IEnumerator LoadMyPic()
	{
		// Runs beside VerifyUser rather than as part of the chain; the reply's texture goes to
		// Cww.myFace.
		string post_url = "https://graph.facebook.com/"+Cww.mr.id+"/picture?width=128&height=128";		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		Cww.myFace = hs_get.texture;
	}
	void OnGetMeComplete(string error, FacebookMeResult result)
	{
		// On error, flag 0 stays false and the request chain never starts, because VerifyUser is
		// only started below.
		if(error != null) {
			Debug.Log(error);
			return;
		}
		Cww.mr = result;
		StartCoroutine(LoadMyPic());
		StartCoroutine(VerifyUser());
		
		condition[0] = true;
	}
	void OnGetFriendsComplete(string error,FacebookFriendsResult result)
	{
		// Sets flag 1 whether or not error is null.
		Cww.ffr = result;
		condition[1] = true;
	}
	void OnGetFriendsApp(string error, object result)
	{
		try
		{
			// Expects a dictionary whose "data" list holds dictionaries with a "uid" entry. Any
			// cast or key failure is swallowed by the catch below, and a failure inside the loop
			// leaves the list cleared and only partly refilled.
			Dictionary<string, object> dict = (Dictionary<string, object>)result;
			List<object> friendList = (List<object>)dict["data"];
		
			CwwDatabank.friendInGameID.Clear();
			for(int i=0;i<friendList.Count;i++)
			{
				 var data = (Dictionary<string, object>)friendList[i];
				 CwwDatabank.friendInGameID.Add(data["uid"].ToString());
			}
			
			for(int i=0;i<CwwDatabank.friendInGameID.Count;i++)
			{
				Log.Push(i+" "+CwwDatabank.friendInGameID[i]);
			}
		}
		catch(Exception)
		{
		}
	}
	IEnumerator VerifyUser()
	{
		Log.Push(Cww.verifyuser+" name = "+Cww.mr.name);
		// The hash covers the raw id and name, while the query carries escaped copies of them.
		string hash = Cww.Md5Sum(""+Cww.mr.id+Cww.mr.name+Cww.secretKey);
		string post_url = Cww.verifyuser+"facebookId="+WWW.EscapeURL(""+Cww.mr.id)+"&name="+WWW.EscapeURL(""+Cww.mr.name)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Log.Push(cache);
		}
		
		// The reply is only logged and cached, and the chain goes on even after an error.
		StartCoroutine(LoadUserInfo());
	}
	IEnumerator LoadUserInfo()
	{
		Log.Push(Cww.loaduserinfourl);
		string hash = Cww.Md5Sum(""+Cww.mr.id+Cww.secretKey);
		string post_url = Cww.loaduserinfourl+"facebookId="+WWW.EscapeURL(""+Cww.mr.id)+"&hash="+hash;		
		
		if(Cww.fullwallet)
		{
			post_url = Cww.fullwalleturl+"facebookId="+WWW.EscapeURL(""+Cww.mr.id)+"&hash="+hash;
		}
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptUserInfo(hs_get.text);
		}
		
		StartCoroutine(LoadUnlockedCar(	));
	}
	IEnumerator LoadUnlockedCar()
	{
		Log.Push(Cww.loadunlockedcarurl);
		// From here on, requests identify the player by Cww.userId rather than the Facebook id, so
		// they depend on the value it holds at this point.
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.mr.name+Cww.secretKey);
		string post_url = Cww.loadunlockedcarurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&name="+WWW.EscapeURL(""+Cww.mr.name)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptUnlockedCar(hs_get.text);
		}
		
		StartCoroutine(LoadShowcase());
	}
	IEnumerator LoadShowcase()
	{
		Log.Push(Cww.loadshowcaseurl);
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.mr.name+Cww.secretKey);
		string post_url = Cww.loadshowcaseurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&name="+WWW.EscapeURL(""+Cww.mr.name)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptShowcase(hs_get.text);
		}
		
		StartCoroutine(LoadDistanceUnlockShowcase());
	}
	IEnumerator LoadDistanceUnlockShowcase()
	{
		string hash = Cww.Md5Sum(Cww.userId+Cww.secretKey);
		string post_url = Cww.loaddistanceunlock_showcaseurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptDistanceUnlockShowcase(hs_get.text);
		}
		
		StartCoroutine(LoadGift());
	}
	IEnumerator LoadGift()
	{
		string hash = Cww.Md5Sum(Cww.userId+Cww.secretKey);
		string post_url = Cww.loadgifturl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptLoadGift(hs_get.text);
		}
		
		StartCoroutine(LoadInventrory());
	}
	IEnumerator LoadInventrory()
	{
		Log.Push(Cww.loadinventoryurl);
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.mr.name+Cww.secretKey);
		string post_url = Cww.loadinventoryurl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&name="+WWW.EscapeURL(""+Cww.mr.name)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptInventrory(hs_get.text);
		}
		
		
		StartCoroutine(LoadUpgradeCar());
	}
	
	IEnumerator LoadUpgradeCar()
	{
		Log.Push(Cww.loadcarupgradeurl);
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		// This request and the upgrade-price request in LoadCar send userId and hash as POST form
		// fields instead of putting them in the URL.
		WWWForm form = new WWWForm();
		form.AddField("userId",""+Cww.userId);
		form.AddField("hash",hash);
		string post_url = Cww.loadcarupgradeurl;		
		WWW hs_get = new WWW(post_url,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Debug.Log(hs_get.text);
			Cww.DecryptUpgradeCar(hs_get.text);
		}	
		
		StartCoroutine(LoadCar());
	}
	
	IEnumerator LoadCar()
	{
		Log.Push(Cww.loadcarurl);
		// Car, achievement, distance-unlock and gem-exchange requests carry no player parameter,
		// and their hash covers only the secret key.
		string hash = Cww.Md5Sum(Cww.secretKey);
		string post_url = Cww.loadcarurl+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Cww.DecryptCar(hs_get.text);
		}
		
		// A second request in the same coroutine loads upgrade prices, reusing hash, post_url and
		// hs_get.
		Log.Push(Cww.loadcarupgradepriceurl);
		 hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		 WWWForm form = new WWWForm();
		form.AddField("userId",""+Cww.userId);
		form.AddField("hash",hash);
		 post_url = Cww.loadcarupgradepriceurl;		
		 hs_get = new WWW(post_url,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			cache = hs_get.text;
			Debug.Log(hs_get.text);
			Cww.DecryptUpgradeCarPrice(hs_get.text);
		}
		
		StartCoroutine(LoadAchievementData());
	}
	
	IEnumerator LoadAchievementData()
	{
		Log.Push(Cww.loadachievementurl);
		string hash = Cww.Md5Sum(Cww.secretKey);
		
		string post_url = Cww.loadachievementurl+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptAchievementData(hs_get.text);
		}
		
		StartCoroutine(LoadDistanceUnlockData());
	}
	IEnumerator LoadDistanceUnlockData()
	{
		string hash = Cww.Md5Sum(Cww.secretKey);
		
		string post_url = Cww.loaddistanceunlockurl+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptDistanceUnlockData(hs_get.text);
		}
		
		StartCoroutine(LoadGemX());
	}
	IEnumerator LoadGemX()
	{
		string hash = Cww.Md5Sum(Cww.secretKey);
		
		string post_url = Cww.loadgemexchangeurl+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptGemXList(hs_get.text);
		}
		
		StartCoroutine(IAPList());
	}
	
	
	/////// in app purcharse
	IEnumerator IAPList()
	{
		Log.Push("Load IAP");
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		
		string post_url = Cww.iaplisturl+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		// Both branches start MobileChargingEnd, so a failed IAP list does not stop the chain.
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
			Log.Push(hs_get.text);
			Log.Push(hs_get.error);
			StartCoroutine(MobileChargingEnd());
		}
		else
		{
			Cww.DecryptIAPList(hs_get.text);
			StartCoroutine(MobileChargingEnd());
		}
	}
	IEnumerator MobileChargingEnd()
	{
		Log.Push(Cww.mobile_chargeing_endurl);
		// Sends the Facebook id without escaping or a hash, and passes null as the second argument
		// to the decrypt call.
		string post_url = Cww.mobile_chargeing_endurl+"GUserID="+Cww.mr.id;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Log.Push(hs_get.text);
			Log.Push(hs_get.error);
			StartCoroutine(FriendRank());
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptMobileChargingEnd(hs_get.text, null);
			StartCoroutine(FriendRank());
		}
	}
	
	IEnumerator FriendRank()
	{
		///// friends load in game
		WWWForm form = new WWWForm();
		// Adds one field per in-game friend: with ids a and b, the form holds facebookId[0]=a and
		// facebookId[1]=b.
		for(int i=0;i<CwwDatabank.friendInGameID.Count;i++)
		{
			form.AddField("facebookId["+i+"]",CwwDatabank.friendInGameID[i]);
		}
		
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		
		
		string post_url = Cww.loadfriendrank+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptFriendRank(hs_get.text);
		}
		
		StartCoroutine(FullFriendRank());
	}
	
	IEnumerator FullFriendRank()
	{
		///// friends load in game
		WWWForm form = new WWWForm();
		for(int i=0;i<CwwDatabank.friendInGameID.Count;i++)
		{
			form.AddField("facebookId["+i+"]",CwwDatabank.friendInGameID[i]);
		}
		
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		
		
		string post_url = Cww.loadfullfriendrank+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url,form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptFullFriendRank(hs_get.text);
		}
		
		StartCoroutine(WorldRank());
	}
	
	IEnumerator WorldRank()
	{
		string hash = Cww.Md5Sum(""+Cww.userId+Cww.secretKey);
		
		
		string post_url = Cww.loadworldrank+"userId="+WWW.EscapeURL(""+Cww.userId)+"&hash="+hash;		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		}
		else
		{
			Cww.DecryptWorldRank(hs_get.text);
		}
		StartCoroutine(LoadSceneMain());
	}
	
	IEnumerator LoadSceneMain()
	{
		bool isDone = false;
		
		// Polls once per frame until neither Facebook flag is false; a callback that never arrives
		// keeps this loop running.
		while(!isDone)
		{
			if(!condition.Contains(false))
			{
				isDone = true;
			}
			yield return 0;
		}
		
		// Settings are saved before the menu scene is loaded one frame later.
		CoreSetting.Save();
		
		yield return 0;
		Application.LoadLevel(CoreSceneManager.SceneMenu);
	}
}
