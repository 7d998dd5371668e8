/*
 * Runs the home menu. Init restores the voice language and bars, opens the daily check-in panel
 * when entered with case 1, and builds the friend ranking strip once. Select handles the menu
 * buttons. Daily reward and gift collection each call the server, apply the reply, then start
 * UpdateWallet so the shown balance matches what the server granted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using com.brimetro;
using Gutter;

public class CwwHomeSceneNew : CwwMenuScene {
  LogGuy log;
  int sel0;
  int sel1;

  private enum Action
  {
    striker1500,
    striker3000,
    fuelHalf,
    fuelFull,
    buffalo,
    foreceShield,
    coin,
    trophy
  }

  private Action action;
public GameObject daily;
public GameObject[] dailyCheck;
public bool[] dailyData;

public GameObject  _rankBoxPrototype;
public CwwFriendSlider _rankFriendGroup;
public CwwRankBox[]   _friendRankBar;

  private bool isRankLoaded;

  public GameObject[] _voiceBtn;
  public AudioSource[] _sampleVoice;

	// Use this for initialization
	public override void Init (int r) {
    logEvent = CwwMenuScene.LogEvent.IdlingAtHome.ToString();
    CoreSetting.LoadLocal();
    // Toggler gets the button set and the saved index before the country check below may change
    // it.
    Toggler( _voiceBtn, CoreSetting.voiceLang);
		CwwLib.Cww.SetIndicator(controller.loadingIndicator);
		CwwLib.Cww.HideLoader();
    Handheld.ClearShaderCache();
		currentScene = r;
		base.Init( r);
    _setting.SetActive(true);
    _moneyBar.Hide();
    _wheelBar.Show();
    // voiceLang is forced to 2 and saved only on first run with country "th", so a player's later
    // choice is kept.
    if(PelnetiaCarrierChecker.GetCountry() == "th" && CoreSetting.IsRunFirstTime()) {
      CoreSetting.voiceLang = 2;
      Toggler( _voiceBtn, CoreSetting.voiceLang);
      CoreSetting.SaveLocal();
    }

    Log.Push("=== Friends in game =======");
    for(int i = 0;i < CwwDatabank.friendInGameID.Count;i++) {
      Log.Push(CwwDatabank.friendInGameID[i]);
    }
    Log.Push("===========================");
		switch(r) {
		case S.Pop:
      daily.SetActive(false);
			sel0 = 0;
			CoreSetting.Load();
			carController.SetState(0);
      carController.SetPos(4);
      _moneyBar.UpdateText();
      _wheelBar.UpdateText();
			_bg.SetActive(true);
			break;  
    // Same as S.Pop except that GetDaily runs and the daily panel is shown instead of hidden.
    case 1:
      GetDaily();
      daily.SetActive(true);
      sel0 = 0;
      CoreSetting.Load();
      carController.SetState(0);
      carController.SetPos(4);
      _moneyBar.UpdateText();
      _wheelBar.UpdateText();
      _bg.SetActive(true);
      break;
		}
	  // Runs on each Init, but UpdateRankBox rebuilds only until isRankLoaded is set.
	  StartCoroutine(UpdateRankBox());
    Debug.Log("TEst");
	}
	
	public override void DeInit (int r) {
		base.DeInit( r);
		_bg.SetActive( false);
		// Ends the event named by logEvent, the string set in Init.
		CwwLib.Cww.FlurryEnd(logEvent);
	}
	
	protected override void Select( CwwButton btn, string name) {
		base.Select(btn, name);
    if(!CoreSetting.acceptInput) {return;}
	  switch(name) {
    case "voice":
      CoreSetting.voiceLang ++;
      // Cycles through languages: with three buttons, 2 becomes 3 and wraps to 0. _sampleVoice
      // needs an entry per button.
      CoreSetting.voiceLang %= _voiceBtn.Length;
      Toggler( _voiceBtn, CoreSetting.voiceLang);
      CoreSetting.SaveLocal();
      _sampleVoice[ CoreSetting.voiceLang].Play();
      break;
	  case "Daily_but":
			daily.SetActive(true);
			break;
    case "post_but":
      StartCoroutine( CwwLib.Cww.postImageToFacebook( this, false, null));
			break;
    case "tapToCloseBtn":
      daily.SetActive(false);
      break;
    case "receive_gift":
      Log.Push("ReceiveGift");
      StartCoroutine( ReceiveGift());
			break;
    case "Fanpage":
      Application.OpenURL("https://www.facebook.com/CARWOW");
      break;
	  }
	}
	
  /// <summary>
  /// Loads the play level only when the server confirms a life was used. The reply must parse as an
  /// integer above 0; an empty reply does nothing, and a non-numeric one makes Convert.ToInt32
  /// throw.
  /// </summary>
  IEnumerator StartGame() {
    string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.secretKey);
    WWW post_url = new WWW( CwwLib.Cww.decreaselifeurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId)
      + "&hash=" + hash);
    yield return post_url;
    if(post_url.error != null) {
      Debug.Log( post_url.error);
    } else {
      string result = post_url.text;
      if(result.Length > 0 && System.Convert.ToInt32( result) > 0) {
        Handheld.ClearShaderCache();
        Application.LoadLevel(CoreSceneManager.LoadPlay);
      }
    }
  }
  IEnumerator UpdateRankBox() {
    if(!isRankLoaded) {
      // clear children
      for(int i = 0;i < _rankFriendGroup._par.transform.childCount;i++) {
        // Unity defers object destruction to the end of the frame, so childCount stays steady
        // while this loop runs.
        DestroyObject( _rankFriendGroup._par.transform.GetChild(i).gameObject);
      }
      // set rank boxs
      float minXOffset = 0;
      float xOffset = 5;
      // Always ten boxes: one per friend rank, then empty ones for the rest. More than ten
      // friendRanks would overrun these arrays.
      _friendRankBar = new CwwRankBox[10];
      _rankFriendGroup.faces = new Transform[10];
      for(int i = 0;i < CwwDatabank.friendRanks.Count;i++) {
        CwwRank rank = CwwDatabank.friendRanks[i];
        // Show friend ranks
        _friendRankBar[i] = (CwwRankBox) ((GameObject) Instantiate( _rankBoxPrototype, _rankBoxPrototype.transform.position, 
                                                                    _rankBoxPrototype.transform.rotation)).GetComponent(typeof(CwwRankBox));
        _friendRankBar[i].transform.parent = _rankFriendGroup._par.transform;
        // Boxes sit 5 units apart, so box 3 is at x = 15 in _par's space.
        _friendRankBar[i].transform.localPosition = new Vector3( minXOffset + (i * xOffset), 0, 0);
        _friendRankBar[i].gameObject.SetActive(true);
        _friendRankBar[i].name.text = rank.name;
        _friendRankBar[i].rank.text = "" + rank.rank;
        _friendRankBar[i].score.SetNumGold( rank.score);
        _friendRankBar[i].SetCurCar( rank.currentCar);
        _rankFriendGroup.faces[i] = _friendRankBar[i].transform;
        // Each picture loads on its own coroutine and fills box i when it arrives.
        StartCoroutine( LoadFacebookPicSetRankBox( i, rank.facebookId)); 
      }
      for(int i = CwwDatabank.friendRanks.Count;i < 10;i++) {
        // show empty boxes
        _friendRankBar[i] = (CwwRankBox) ((GameObject) Instantiate( _rankBoxPrototype, _rankBoxPrototype.transform.position, 
                                                                    _rankBoxPrototype.transform.rotation)).GetComponent(typeof(CwwRankBox));
        _friendRankBar[i].transform.parent = _rankFriendGroup._par.transform;
        _friendRankBar[i].transform.localPosition = new Vector3( minXOffset + (i * xOffset), 0, 0);
        _friendRankBar[i].gameObject.SetActive(true);
        _rankFriendGroup.faces[i] = _friendRankBar[i].transform;
      }
      isRankLoaded = true;
    }
    yield return null;
  }
  IEnumerator LoadFacebookPicSetRankBox( int rank_index, string facebook_id) {
    string post_url = "https://graph.facebook.com/" + facebook_id + "/picture?width=128&height=128";
    WWW hs_get = new WWW(post_url);
    yield return hs_get;
    // The texture is the friend's Facebook Graph profile picture at 128 by 128.
    _friendRankBar[rank_index].face.renderer.material.mainTexture = hs_get.texture;
  }
  public void GetDaily()
  {
    StartCoroutine( LoadDailyData());
  }
  
  IEnumerator LoadDailyData(){
    // Placeholder marks for days 0–2; GetDailyReward overwrites all seven from the server reply.
    dailyData = new bool[7];
    dailyData[0]= true;
    dailyData[1]= true;
    dailyData[2]= true;
    // Waits one frame before asking the server.
    yield return 0;
    StartCoroutine( GetDailyReward());
  }
  
  IEnumerator GetDailyReward() {
    Log.Push(CwwLib.Cww.dailyrewardurl);
    string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId+ CwwLib.Cww.secretKey);
    string post_url = CwwLib.Cww.dailyrewardurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&hash=" + hash;
    WWW hs_get = new WWW(post_url);
    yield return hs_get;
    if(hs_get.error != null) {
      Debug.Log( hs_get.error);
    } else {
      Log.Push("Daily : "+hs_get.text);
      DecryptDaily( hs_get.text);
      UpdateDaily();
      StartCoroutine( UpdateWallet()); // the server gave the day's reward
    }
    yield return 0;
  }

  IEnumerator ReceiveGift() {
    Log.Push(CwwLib.Cww.receivegifturl);
    
    string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId+ CwwLib.Cww.secretKey);
    string post_url = CwwLib.Cww.receivegifturl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&hash=" + hash;
    WWW hs_get = new WWW(post_url);
    yield return hs_get;
    if(hs_get.error != null) {
      Debug.Log( hs_get.error);
      Log.Push(hs_get.error);
    } else {
      Log.Push(hs_get.text);
      Debug.Log(hs_get.text);
      CwwLib.Cww.DecryptReceiveGift( hs_get.text, 
        delegate( int giftCount, int itemId, int amount) {
          lucy.ShowLucyGotItem(itemId, amount, 2f);
      });
      StartCoroutine( UpdateWallet()); // the server gave the gifts
    }
    yield return 0;
  }

  private void UpdateDaily() {
    // Needs at least seven dailyCheck objects.
    for(int i = 0;i < 7;i++) {
      dailyCheck[i].SetActive( dailyData[i]);
    }
  }

  private void DecryptDaily( string txt) {
    // The reply is the number of days checked in: "4" marks days 0–3, 7 or more marks all, 0 or
    // less marks none; a non-numeric reply throws.
    int lastCheckin = System.Convert.ToInt32( txt);
    for(int i = 0;i < 7;i++) {
      if(i < lastCheckin) {
        dailyData[i] = true;
      } else {
        dailyData[i] = false;
      }
    }
  }
}
