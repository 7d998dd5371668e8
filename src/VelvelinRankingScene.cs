/*
 * Menu scene with three tabs: friend ranks, world ranks and friends to invite. Init starts
 * UpdateRank, which on the first load empties the three slider containers and builds one bar per
 * entry of CwwDatabank.fullFriendRanks, CwwDatabank.worldRanks and Cww.ffr.data, sizing each
 * slider's bottom margin from the count. It then starts one chained picture loader per non-empty
 * list. Each loader fetches a profile picture from the Facebook Graph API, retries after a second
 * on failure and moves to the next index on success. Select changes the tab through sel1 and
 * Refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CwwLib;

public class VelvelinRankingScene : CwwMenuScene {
	/// <summary>
	/// UpdateRank clears this and keeps the loader up until the list holds no false entry; an empty
	/// list passes on the first check.
	/// </summary>
	public List<bool> isLoading = new List<bool>();
	public GameObject _cover;
	int sel0 = 0;
	/// <summary>
	/// Tab index read by Refresh: 0 friends, 1 world, 2 invite.
	/// </summary>
	int sel1 = 0;

	
	public GameObject[] _friendBtn;
	public GameObject[] _worldBtn;
	public GameObject[] _inviteBtn;
	public GameObject[] _inTab;


	public GameObject _rankBoxPrototype;
	public GameObject _inviteBarPrototype;



	public VelvelinRankingSlider _rankFriendGroup;
	public VelvelinRankingSlider _rankWorldGroup;
	public VelvelinRankingSlider _inviteGroup;

	public CwwRankBox[] _friendRankBar;
	public CwwRankBox[] _worldRankBar;
	public VelvelinInviteBar[] _inviteBar;

	/// <summary>
	/// Once true, later UpdateRank runs skip rebuilding the bars but still restart the picture
	/// loads and the loader overlay.
	/// </summary>
	public bool isRankLoaded;

	public override void Init(int r){
		logEvent = LogEvent.ViewingRanking.ToString();
		Handheld.ClearShaderCache();
		currentScene = r;
		base.Init(r);

		_setting.SetActive(true);

		_moneyBar.Hide();
		_wheelBar.Show();



		// Only the Pop case resets the tab to friends and repositions the car; other values of r
		// keep the previous tab.
		switch(r){
		case S.Pop:
			sel0 = 0;
			sel1 = 0;
			carController.SetState(0);
			carController.SetPos(5);
			Refresh();
			CoreSetting.Load();
			break;
		}

		StartCoroutine(UpdateRank());

	}

	public override void DeInit(int r){
		base.DeInit(r);
		_bg.SetActive(false);
	}

	protected override void Select(CwwButton btn, string name){
		base.Select (btn, name);

		// base.Select runs first, then buttons are ignored while CoreSetting.acceptInput is false.
		if(!CoreSetting.acceptInput) return;

		switch(name){
		case "Friend0":
			sel1 = 0;
			Refresh();
			break;
		case "World0":
			sel1 = 1;
			Refresh();
			break;
		case "Invite0":
			sel1 = 2;
			Refresh();
			break;
		}
	}

	IEnumerator UpdateRank(){

		Cww.ShowLoader("Syncing...", "Updating ranking.");


		if(!isRankLoaded){


			isLoading.Clear();

			int i = 0;
			int childs = 0;
			childs = _rankFriendGroup._par.transform.childCount;
			// Destroy in Unity takes effect at the end of the frame, so the children keep their
			// indices while this loop runs.
			for (i = 0; i < childs; i++){
				GameObject.DestroyObject(_rankFriendGroup._par.transform.GetChild(i).gameObject);
			}
			
			childs = _rankWorldGroup._par.transform.childCount;
			for (i = 0; i < childs; i++){
				GameObject.DestroyObject(_rankWorldGroup._par.transform.GetChild(i).gameObject);
			}
			
			childs = _inviteGroup._par.transform.childCount;
			for (i = 0; i < childs; i++){
				GameObject.DestroyObject(_inviteGroup._par.transform.GetChild(i).gameObject);
			}


			// Bar i starts at y = 8 - 2*i - 2 (6, 4, 2, ...). Invite bars omit the extra -2 and
			// start at 8. Subtracting Vector3.back*20 later moves each bar's z from -10 to 10.
			float minYOffset = 8f;
			float yOffset = -2f;

			_friendRankBar = new CwwRankBox[CwwDatabank.fullFriendRanks.Count];
			for(i=0; i < CwwDatabank.fullFriendRanks.Count; i++){

				CwwRank rank = CwwDatabank.fullFriendRanks[i];

				_friendRankBar[i] = (CwwRankBox)((GameObject)Instantiate(_rankBoxPrototype, new Vector3(0, minYOffset + yOffset * i - 2f, -10f), Quaternion.identity)).GetComponent(typeof(CwwRankBox));

				_friendRankBar[i].name.text = rank.name;
				_friendRankBar[i].rank.text = "" + rank.rank;
				_friendRankBar[i].score.SetNumGold(rank.score);
				_friendRankBar[i].SetCurCar(rank.currentCar);

				_friendRankBar[i].transform.parent = _rankFriendGroup._par.transform;
			
				_friendRankBar[i].transform.position = _friendRankBar[i].transform.position - Vector3.back * 20f;
				
				_friendRankBar[i].userId = rank.userId;
				_friendRankBar[i].facebookId = rank.facebookId;
			
				_friendRankBar[i].gameObject.SetActive(true);

				_friendRankBar[i].Init();
			}

			_rankFriendGroup.marginTop = 0;
			// The loop leaves i equal to the count, so 12 friends give marginBot 2*12 - 16 = 8.
			_rankFriendGroup.marginBot = (i * 2) - 16;


			_worldRankBar = new CwwRankBox[CwwDatabank.worldRanks.Count];
			for(i=0; i < CwwDatabank.worldRanks.Count; i++){

				CwwRank rank = CwwDatabank.worldRanks[i];

				_worldRankBar[i] = (CwwRankBox)((GameObject)Instantiate(_rankBoxPrototype, new Vector3(0, minYOffset + yOffset * i - 2f, -10f), Quaternion.identity)).GetComponent(typeof(CwwRankBox));

				_worldRankBar[i].name.text = rank.name;
				_worldRankBar[i].rank.text = "" + rank.rank;
				_worldRankBar[i].score.SetNumGold(rank.score);
				_worldRankBar[i].SetCurCar(rank.currentCar);
			
				_worldRankBar[i].transform.parent = _rankWorldGroup._par.transform;
			
				_worldRankBar[i].transform.position = _worldRankBar[i].transform.position - Vector3.back * 20f;;
				
				_worldRankBar[i].userId = rank.userId;
				_worldRankBar[i].facebookId = rank.facebookId;
			
				_worldRankBar[i].gameObject.SetActive(true);

				// World bars drop the gift and pass their row index to the reward. Friend bars
				// call Init instead.
				_worldRankBar[i].RemoveGift();
				_worldRankBar[i].reward.Init(i);

			}
			
			_rankWorldGroup.marginTop = 0;
			_rankWorldGroup.marginBot = (i * 2) - 16;


			_inviteBar = new VelvelinInviteBar[Cww.ffr.data.Count];
			for(i=0; i < Cww.ffr.data.Count; i++){
				
				
				FacebookFriend ff = Cww.ffr.data[i];
				
				_inviteBar[i] = (VelvelinInviteBar)((GameObject)Instantiate(_inviteBarPrototype, new Vector3(0, minYOffset + yOffset * i, -10f), Quaternion.identity)).GetComponent(typeof(VelvelinInviteBar));
				
				_inviteBar[i].name.text = ff.name;
				
				_inviteBar[i].transform.parent = _inviteGroup._par.transform;
				
				_inviteBar[i].transform.position = _inviteBar[i].transform.position - Vector3.back * 20f;;

				_inviteBar[i].facebookId = ff.id;
				
				_inviteBar[i].gameObject.SetActive(true);

			}

			_inviteGroup.marginTop = 0;
			_inviteGroup.marginBot = (i * 2) - 16;


			isRankLoaded = true;


		}

		yield return 0;

		// Each loader reads element [rank] at once, so it starts only when its list has at least
		// one entry.
		if(0 < CwwDatabank.fullFriendRanks.Count) StartCoroutine(LoadFriendsPic(0));
		if(0 < CwwDatabank.worldRanks.Count) StartCoroutine(LoadWorldPic(0));
		if(0 < Cww.ffr.data.Count) StartCoroutine(LoadInvitePic(0));


		bool done = false;
		while(!done){
			if(!isLoading.Contains(false)){
				done = true;
			}
			yield return 0;
		}

		Cww.HideLoader();

	}

	/// <summary>
	/// Fetches the 64x64 picture for one id onto the friend bar at rank_index, starting a fresh
	/// attempt after one second each time the request fails.
	/// </summary>
	IEnumerator LoadFacebookPicSetRankFriend(int rank_index, string facebook_id)
	{
		string post_url = "https://graph.facebook.com/" + facebook_id + "/picture?width=64&height=64";
		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		
		// Any non-null error counts as a failure.
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadFacebookPicSetRankFriend(rank_index, facebook_id) );
		}else{
			_friendRankBar[rank_index].face.renderer.material.mainTexture =  hs_get.texture;
		}
		
	}

	IEnumerator LoadFacebookPicSetRankWorld(int rank_index, string facebook_id)
	{
		string post_url = "https://graph.facebook.com/" + facebook_id + "/picture?width=64&height=64";
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadFacebookPicSetRankWorld(rank_index, facebook_id) );
		}else{

			_worldRankBar[rank_index].face.renderer.material.mainTexture =  hs_get.texture;
		}
		
	}

	IEnumerator LoadFacebookPicSetInvite(int rank_index, string facebook_id)
	{
		string post_url = "https://graph.facebook.com/" + facebook_id + "/picture?width=64&height=64";
		
		
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadFacebookPicSetInvite(rank_index, facebook_id) );
		}else{
		_inviteBar[rank_index].face.renderer.material.mainTexture =  hs_get.texture;
		}
		
	}

	/// <summary>
	/// The selected tab's buttons get index 1 from Toggler, the others get 0, and _inTab gets sel1.
	/// A sel1 outside 0 to 2 changes nothing.
	/// </summary>
	void Refresh(){
		switch(sel1){
		case 0:
			Toggler(_friendBtn, 1);
			Toggler(_worldBtn, 0);
			Toggler(_inviteBtn, 0);
			Toggler(_inTab, sel1);
			break;
		case 1:
			Toggler(_friendBtn, 0);
			Toggler(_worldBtn, 1);
			Toggler(_inviteBtn, 0);
			Toggler(_inTab, sel1);
			break;
		case 2:
			Toggler(_friendBtn, 0);
			Toggler(_worldBtn, 0);
			Toggler(_inviteBtn, 1);
			Toggler(_inTab, sel1);
			break;
		}
	}

	/// <summary>
	/// Pictures load one at a time in list order. The next index starts only after this one
	/// succeeds, so a picture that keeps failing retries every second and holds back all after it.
	/// </summary>
	IEnumerator LoadFriendsPic(int rank){
		string post_url = "https://graph.facebook.com/" + CwwDatabank.fullFriendRanks[rank].facebookId + "/picture?width=64&height=64";
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadFriendsPic(rank) );
		}else{
			_friendRankBar[rank].face.renderer.material.mainTexture = hs_get.texture;

			if(rank+1 < CwwDatabank.fullFriendRanks.Count){
				StartCoroutine( LoadFriendsPic(rank+1));
			}
		}

	}

	/// <summary>
	/// Same chain as LoadFriendsPic, over the world list and its bars.
	/// </summary>
	IEnumerator LoadWorldPic(int rank){
		string post_url = "https://graph.facebook.com/" + CwwDatabank.worldRanks[rank].facebookId + "/picture?width=64&height=64";
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadWorldPic(rank) );
		}else{
			_worldRankBar[rank].face.renderer.material.mainTexture = hs_get.texture;

			if(rank+1 < CwwDatabank.worldRanks.Count){
				StartCoroutine( LoadWorldPic(rank+1));
			}
		}
		
	}

	/// <summary>
	/// Same chain over the invite list, using each friend's id.
	/// </summary>
	IEnumerator LoadInvitePic(int rank){
		string post_url = "https://graph.facebook.com/" + CwwLib.Cww.ffr.data[rank].id + "/picture?width=64&height=64";
		WWW hs_get = new WWW(post_url);

		yield return hs_get;
		
		if( hs_get == null || hs_get.error != null || ( hs_get.error != null && hs_get.error.Length > 0 ) )
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine( LoadInvitePic(rank) );
		}else{
			_inviteBar[rank].face.renderer.material.mainTexture = hs_get.texture;
			
			if(rank+1 < Cww.ffr.data.Count){
				StartCoroutine( LoadInvitePic(rank+1));
			}
		}
		
	}

}
