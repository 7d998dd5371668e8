/*
 * Runs the play screen as a small state machine whose states are coroutines started by name. Play
 * refreshes the score display and counts time used until SetState("Dead") arrives. Dead then shows
 * the result panel, checks achievements and waits for a tap on the next or share button. Leaving
 * Dead either posts to the Facebook feed, adding half the coins as a bonus, or goes straight to
 * PostScore, which uploads achievement progress and then the final score with a hash before
 * loading the LoadMenu scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CwwPlayUIController : MonoBehaviour {

	public CwwGame _game;
	public CwwResult _result;
	public Anchor _anchor;
	public Transform _interactiveTR;

	public CwwTextNum _score;
	public CwwTextNum _coin;
	public CwwTextNum _sharedScore;
	public bool isShared;
	public int sharedCoin;
	
	private State state;

	public int _coinCt;
	public GameObject loader;
	private int coin;
	private int score;
	private int distance;
	private float timeUsed;
	private Touch touch;
	private Ray ray;
	private RaycastHit hit;
	
	public Camera _guiCam;
	
	private LogGuy Log;
	
	private void Start () {
		Log = GameObject.Find("+LogGuy").GetComponent<LogGuy>();
		CwwLib.Cww.SetIndicator(loader);
		CwwLib.Cww.FlurryLog("Playing", false);
		timeUsed = 0;
		state = State.Play;
		// ChangeState starts the coroutine whose name matches the current state, so every state
		// passed to it needs an IEnumerator method of the same name.
		ChangeState();
	}

	IEnumerator Play () {
		_interactiveTR.position = new Vector3(_anchor.BotRight.x, _anchor.TopLeft.y, 0);
		while( state == State.Play ) {
			UpdateScore();
			timeUsed += Time.deltaTime;
			yield return 0;
		}
		// The loop ends only when SetState changes the state, so this starts the Dead coroutine.
		ChangeState();
	}

	IEnumerator Dead () {
		float time = 0;
		ShowResult();
		_game.RefreshAchievement();
		_game.CheckAchievementUnlock();
		while( state == State.Dead ) {
			time += Time.deltaTime;
			if( Input.touchCount > 0 ) {
				for( int i = 0; i < Input.touches.Length; i++ ) {
					touch = Input.touches[i];
					// Touches in the top fifth of the screen are ignored; touch y grows upward, so
					// 0.8 of the height is the cut-off.
					if( touch.position.y < Screen.height*.8f ) {
					switch( touch.phase ) {
						case TouchPhase.Began :
							UpdateRay();
							if( Physics.Raycast(ray, out hit, Mathf.Infinity, 134217728) ) {
								Debug.Log(hit.collider.name);
								if( hit.collider.name == "result_button_next" ) {
									isShared = false;
									hit.collider.gameObject.GetComponent<CwwButton>().Shake();
									state = State.ToMain;
									CoreSetting.sceneSel = 0;
									isShared = false;
								} else if ( hit.collider.name == "Share_but" ) {
									isShared = true;
									isShared = true;
									state = State.ToMain;
									hit.collider.gameObject.GetComponent<CwwButton>().Shake();
								}
							}
							break;
						case TouchPhase.Stationary :
							break;
						case TouchPhase.Moved :
							break;
						case TouchPhase.Canceled :
						case TouchPhase.Ended :
							break;
					}
					}
				}
			}
			yield return 0;
		}
		// Both buttons set ToMain, which ends the loop, and isShared then picks the share path or
		// the direct upload.
		if( isShared ) {
			StartCoroutine(Share());
		} else {
			StartCoroutine(PostScore());
		}
	}

	IEnumerator Share () {
		UpdateScore();
		coin += sharedCoin;
		// The stored coin count is kept encrypted, so it is decrypted, increased by the share
		// bonus and encrypted again.
		_game._data._secureCoin = CwwCrypto.Encrypt(""+(Convert.ToInt32(CwwCrypto.Decrypt(_game._data._secureCoin))+sharedCoin));
		
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("link", CwwLib.Cww.fanpageurl);
        parameters.Add("picture", CwwLib.Cww.iconurl);
		parameters.Add("name", CwwLib.Cww.mr.name+" is playing CAR WOW, the most fantasy racing game you ever seen!!!");
		parameters.Add("caption", CwwLib.Cww.mr.name+" finished a race. Distance: " + _game._data._distance +" m  Total score: " + score );
        FacebookCombo.showDialog("feed", parameters);
		StartCoroutine(PostScore());
		yield return 0;
	}

	IEnumerator PostScore () {
		Log.Push("PostScore");
		CwwLib.Cww.ShowLoader("Syncing...", "Updating player's progress.");
		Log.Push("A");
		WWWForm form = new WWWForm();
		form.AddField("count", 		CwwLib.Cww.acProgress.Length);
		form.AddField("ac0", 		CwwLib.Cww.acProgress[0]);
		form.AddField("ac1", 		CwwLib.Cww.acProgress[1]);
		form.AddField("ac6", 		CwwLib.Cww.acProgress[6]);
		form.AddField("ac11", 		CwwLib.Cww.acProgress[11]);
		form.AddField("ac16", 		CwwLib.Cww.acProgress[16]);
		form.AddField("ac21", 		CwwLib.Cww.acProgress[21]);
		form.AddField("ac26", 		CwwLib.Cww.acProgress[26]);

		// The hash is the MD5 of the user id joined to CwwLib.Cww.secretKey, and it is sent with
		// the id in the query string.
		string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		WWW post_url = new WWW( CwwLib.Cww.updateachieveurl
			+ "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
			+ "&hash=" + hash,
			form
		);
		yield return post_url;
		// A failed achievement upload is only logged, and the score upload still follows.
		if (post_url.error != null) {
			Log.Push("Error :" + post_url.error );
		}
		else {
			Log.Push("Re : " + post_url.text);
			CwwLib.Cww.DecryptShowcase( post_url.text );
		}

		Log.Push("B");
		// The score term here must match the one posted below: coins times 10 plus distance times
		// 20 plus _score0. For example, 50 coins, 300 m and 1000 bonus give 500 + 6000 + 1000 =
		// 7500.
		hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + "|" 
			+ ( Convert.ToInt32(CwwCrypto.Decrypt(_game._data._secureCoin))*10 
				+ (int)(Convert.ToDouble(CwwCrypto.Decrypt(_game._data._secureDistance))*20)
				+ _game._data._score0) + "|" 
			+ timeUsed + "|" 
			+ CwwCrypto.Decrypt(_game._data._secureDistance) + "|"
			+ CwwCrypto.Decrypt(_game._data._secureCoin) + "|"
			+ CoreSetting.gemToLose + "|" 
			+ CwwLib.Cww.secretKey );
		Log.Push("Sent hash : " + hash);

		form = new WWWForm();
		form.AddField("userId", CwwLib.Cww.userId);
		form.AddField("score", ""+( Convert.ToInt32(CwwCrypto.Decrypt(_game._data._secureCoin))*10 
			+ (int)(Convert.ToDouble(CwwCrypto.Decrypt(_game._data._secureDistance))*20)
			+ _game._data._score0) );
		form.AddField("timeUsed", ""+timeUsed);
		form.AddField("distance", CwwCrypto.Decrypt(_game._data._secureDistance));
		form.AddField("coin", ""+CwwCrypto.Decrypt(_game._data._secureCoin));
		form.AddField("gem", ""+CoreSetting.gemToLose);
		form.AddField("hash", hash);
		for( int i = 0; i < CoreSetting.itemToLose.Length; i++ ) {
			form.AddField("itemToLose["+i+"]", CoreSetting.itemToLose[i]);
		}

		string post_url1 = CwwLib.Cww.postscoreurl;
		WWW hs_get = new WWW
			(post_url1, form);
		Log.Push(post_url1);
		// The response is only logged; the loader closes and the menu scene loads whether or not
		// the post succeeded.
		yield return hs_get;
		Log.Push(hs_get.text);
		CwwLib.Cww.HideLoader();
		CwwLib.Cww.FlurryEnd("Playing");
		Application.LoadLevel("LoadMenu");
	}

	private void FacebookPostCompleted(string s, object o) {
		isShared = true;
		state = State.ToMain;
		coin += sharedCoin;
        StartCoroutine(PostScore());
	}

	/// <summary>
	/// Only the string "Dead" changes the state; any other value is ignored.
	/// </summary>
	public void SetState ( string s ) {
		switch(s) {
			case "Dead" :
				state = State.Dead;
				break;
		}
	}

	private void ChangeState() {
		StartCoroutine(state.ToString());
	}

	private void UpdateScore() {
		// Same formula as the posted score, but read from the plain _coin and _distance fields;
		// the share bonus is half the coins, truncated, so 7 coins give 3.
		score = (int)(_game._data._coin*10 + _game._data._distance*20) + _game._data._score0;
		coin = _game._data._coin;
		sharedCoin = (int)(_game._data._coin*.5f);
		distance = (int)_game._data._distance;
		_score.SetNum(score);
		_coin.SetNum(_game._data._coin);
		_sharedScore.SetNumGold((int)(_game._data._coin*.5f));
	}

	private void ShowResult () {
		_result.gameObject.SetActive(true);
		UpdateScore();
		_result.SetVal(_game._data._coin, (int)_game._data._distance, score );
	}

	private void UpdateRay() {
		ray = _guiCam.ScreenPointToRay(touch.position);
	}

	private enum State {
		Play, Dead, ToMain
	}
}
