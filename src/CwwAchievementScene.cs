/*
 * Shows achievement and distance-reward progress bars, lets the player claim finished ones, and
 * keeps both in step with the server. Each CwwAchieveBar animates one bar and toggles its check
 * mark. CwwAchievementScene drives 35 of them: indexes 0–27 are bound to the CwwLib.Cww ac* arrays
 * and 28–34 to the du* arrays. Init and the claim coroutines fetch data, decrypt it into
 * CwwLib.Cww, then call UpdateAchievement to redraw. The inherited waiting flag is set while a
 * request runs and makes Select ignore taps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using com.brimetro;

public class CwwAchieveBar : MonoBehaviour {
	public int			achievementId;
	public GameObject[]	clss;
	public GameObject[]	reward;
	public int			_clss;
	public int			_reward;
	public Transform	bar;
	public float		progress;
	public int			threshold;
	public float		percent;
	public Vector3		barScale;
	public bool			isClaimed;

	public Vibrator vib;
	
	/// <summary>
	/// Child named "check", found in Start; SetClaimed needs Start to have run first or this is
	/// still null.
	/// </summary>
	private Transform	check;
	// Use this for initialization
	void Start () {
		check = transform.Find("check");
	}
	
	public void SetClaimed(bool isClaimed) {
		this.isClaimed = isClaimed;
		if(isClaimed) {
			check.gameObject.SetActive(true);
		} else {
			check.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clamps progress into 0..threshold and scales only the bar's x from barScale over 0.5 s.
	/// Example: progress 7 with threshold 10 gives percent 0.7 and x = 0.7 × barScale.x; progress
	/// 15 clamps to 10 and fills the bar.
	/// </summary>
	public void UpdateBar( float progress, int threshold) {
		progress = Mathf.Clamp( progress, 0f, threshold);
		percent = progress / threshold;
		iTween.ScaleTo( bar.gameObject, 
                   new Vector3( barScale.x * percent, barScale.y, barScale.z), 0.5f);
	}

	public void ShakeStart() {
		// Called from UpdateAchievement while the goal is reached but unclaimed; ShakeStop
		// reverses it with Wait(false).
		vib.Wait(true);
	}
	
	public void ShakeStop() {
		vib.Wait(false);
	}
}

public class CwwAchievementScene : CwwMenuScene {
	public string[]			acBtn;
	public CwwAchieveBar[]	aBar;
	/// <summary>
	/// Row order: reArrange[i] is the aBar index drawn in row i, and ReArrangeAc reads 35 entries.
	/// </summary>
	public int[]	    	reArrange;
	
	void Awake() {
		// Layout runs in Awake so the list is positioned before any Init.
		ReArrangeAc();	
	}
	
	// Use this for initialization
	public override void Init (int r) {
    logEvent = CwwMenuScene.LogEvent.ViewingAchievement.ToString();
    Handheld.ClearShaderCache();
		currentScene = r;
		base.Init( r);
    _setting.SetActive(true);
    _moneyBar.Show();
    _wheelBar.Hide();
		// UpdateBar(0, 1) gives percent 0, emptying every bar until server data arrives.
		foreach(CwwAchieveBar b in aBar) {
			b.UpdateBar( 0, 1);
		}
		// StartCoroutine runs LoadShowcase up to its first yield, so its waiting = true happens
		// here, and the S.Pop case below then sets waiting back to false.
		StartCoroutine(LoadShowcase());
		switch(r) {
		case S.Pop:
			carController.SetState(0);
			carController.SetPos( 5);
			waiting = false;
			break;
		}
	}
	
	public override void DeInit (int r) {
		base.DeInit( r);
		_bg.SetActive(false);
	}
	
	protected override void Select( CwwButton btn, string name) {
		base.Select( btn, name);
    if(!CoreSetting.acceptInput) {return;}
		if(!waiting) {
			// distId counts distance entries and is bumped after each index from 28 up, so
			// acBtn[28] maps to du index 0 and acBtn[30] to du index 2.
			int distId = 0;
			for(int i = 0;i < acBtn.Length;i++) {
				if(name == acBtn[i]) {    
					if(i >= 28) {
						if(CwwLib.Cww.duClaimed[distId] == 0 && CwwLib.Cww.duProgress[distId] >= CwwLib.Cww.duThreshold[distId]) {
							StartCoroutine(ClaimDistanceReward(distId));
							Log.Push(distId);
						}
					} else if(i != 0 && CwwLib.Cww.acClaimed[i] == 0) {
						if(CwwLib.Cww.acProgress[i] >= CwwLib.Cww.acThreshold[i]) {
							StartCoroutine(ClaimReward(i));
							Log.Push(i);
						}     
					} else if(i == 0 && CwwLib.Cww.acProgress[i] >= CwwLib.Cww.acThreshold[i]) {
						StartCoroutine(ClaimReward(i));
						Log.Push(i);
					}
				}
				if(i >= 28) {
					distId++;
				}
			}
		}
	}
	
	/// <summary>
	/// Sends a progress snapshot, asks the server to claim, reloads user info, then unlocked cars.
	/// The steps run in sequence even if an earlier request fails; a failed snapshot or user-info
	/// request also restarts LoadShowcase.
	/// </summary>
	IEnumerator ClaimReward( int achievementId) {
    CwwLib.Cww.ShowLoader( "Syncing...", "Claiming reward.");
		waiting = true;
		// Server ids are 1-based: tapped index 4 is sent as achievementId 5.
		achievementId++;
		Log.Push("Claim "+achievementId);
		// load latest showcase
		WWWForm form = new WWWForm();
		// Only entries 0, 1, 6, 11, 16, 21 and 26 are sent, with count giving the array length.
		form.AddField( "count", CwwLib.Cww.acProgress.Length);
		form.AddField( "ac0", CwwLib.Cww.acProgress[0]);
		form.AddField( "ac1", CwwLib.Cww.acProgress[1]);
    form.AddField( "ac6", CwwLib.Cww.acProgress[6]);
		form.AddField( "ac11", CwwLib.Cww.acProgress[11]);
		form.AddField( "ac16", CwwLib.Cww.acProgress[16]);
    form.AddField( "ac21", CwwLib.Cww.acProgress[21]);
    form.AddField( "ac26", CwwLib.Cww.acProgress[26]);
		// Request hash is MD5 over userId followed by secretKey; the claim below puts the id
		// between them.
		string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		WWW hs_get = new WWW( CwwLib.Cww.updateachieveurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&hash=" + hash, form);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
      CwwLib.Cww.HideLoader();
			StartCoroutine(LoadShowcase());
    } else {
      CwwLib.Cww.DecryptShowcase( hs_get.text);    
			UpdateAchievement();
		}
		hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + achievementId + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.claimacrewardurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&achievementId=" + WWW.EscapeURL("" + achievementId) + "&hash=" + hash;
		hs_get = new WWW( post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
			Log.Push(hs_get.error);
		} else {
			Log.Push( hs_get.text);
			CwwLib.Cww.DecryptShowcase( hs_get.text);
			UpdateAchievement();
		}
		Log.Push( "Claim S"+achievementId);
		// User info is requested by mr.id, hashed with secretKey, not by userId.
		hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
		post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + WWW.EscapeURL( CwwLib.Cww.mr.id) + "&hash=" + hash;
		hs_get = new WWW(post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
      CwwLib.Cww.HideLoader();
      StartCoroutine(LoadShowcase());      
		} else {
			CwwLib.Cww.DecryptUserInfo( hs_get.text);    
			StartCoroutine( LoadUnlockedCar());
		}
    _moneyBar.UpdateText();
		// Cleared only at the end, so Select stays blocked across all three requests.
		waiting = false;
    CwwLib.Cww.HideLoader();
	}
	
	/// <summary>
	/// Same shape as ClaimReward: claim by 1-based distance id (distId 0 is sent as 1), then reload
	/// user info; unlocked cars reload right after a successful claim.
	/// </summary>
	IEnumerator ClaimDistanceReward( int distanceUnlockedId) {
    CwwLib.Cww.ShowLoader( "Syncing...", "Claiming reward.");
		waiting = true;
		distanceUnlockedId++;
		string hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + distanceUnlockedId + CwwLib.Cww.secretKey);
	string post_url = CwwLib.Cww.claimdistancerewardurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&distanceUnlockedId=" + WWW.EscapeURL("" + distanceUnlockedId) + "&hash=" + hash;
	WWW hs_get = new WWW( post_url);
	yield return hs_get;
	if(hs_get.error != null) {
		Debug.Log( hs_get.error);
	} else {
		CwwLib.Cww.DecryptDistanceUnlockShowcase( hs_get.text);
    UpdateAchievement();
		StartCoroutine( LoadUnlockedCar());
	}
	hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
		post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + WWW.EscapeURL( CwwLib.Cww.mr.id) + "&hash=" + hash;
		hs_get = new WWW(post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
      CwwLib.Cww.HideLoader();
      StartCoroutine(LoadShowcase());
		} else {
			CwwLib.Cww.DecryptUserInfo( hs_get.text);    
		}
    _moneyBar.UpdateText();
		waiting = false;
    CwwLib.Cww.HideLoader();
	}
	
	/// <summary>
	/// Loads distance data, then user info. A failed first request waits 1 s and restarts the
	/// coroutine, ending this run, so it retries until it succeeds with waiting still true; waiting
	/// is cleared before the user-info request.
	/// </summary>
	IEnumerator LoadShowcase() {
    CwwLib.Cww.ShowLoader( "Syncing...", "Updating player's progress.");
		waiting = true;
		string   hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.loaddistanceunlock_showcaseurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&hash=" + hash;
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
			CwwLib.Cww.HideLoader();
			yield return new WaitForSeconds(1f);
			StartCoroutine(LoadShowcase());
			yield break;
		} else {
			CwwLib.Cww.DecryptDistanceUnlockShowcase( hs_get.text);
			UpdateAchievement();
		}
		waiting = false;
		hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
		post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + WWW.EscapeURL( CwwLib.Cww.mr.id) + "&hash=" + hash;
		hs_get = new WWW(post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
      CwwLib.Cww.HideLoader();
			// A user-info failure also restarts after 1 s, but this run continues and updates the
			// money bar.
			yield return new WaitForSeconds(1f);
			StartCoroutine(LoadShowcase());
		} else {
			CwwLib.Cww.DecryptUserInfo( hs_get.text);    
		}
    _moneyBar.UpdateText();
    CwwLib.Cww.HideLoader();
	}
	
	/// <summary>
	/// Bars shake when progress ≥ threshold and unclaimed, otherwise stop. Bar 0 never gets
	/// SetClaimed, so its check mark keeps the state it already had.
	/// </summary>
	private void UpdateAchievement() {
		for(int i = 0;i < 28;i++) {
			aBar[i].UpdateBar( CwwLib.Cww.acProgress[i], CwwLib.Cww.acThreshold[i]);
			if(i > 0) {
				aBar[i].SetClaimed( CwwLib.Cww.acClaimed[i] > 0 ? true : false);
			}
			if(CwwLib.Cww.acProgress[i] >= CwwLib.Cww.acThreshold[i] && CwwLib.Cww.acClaimed[i] == 0) {
				aBar[i].ShakeStart();
			} else {
				aBar[i].ShakeStop();
			}
		}
		int distId = 0;
		// Bars 28 to 34 read du index i − 28, which distId tracks.
		for(int i = 28;i < 35;i++) {
			aBar[i].UpdateBar( CwwLib.Cww.duProgress[distId], CwwLib.Cww.duThreshold[distId]);
      if(i > 0) {
			  aBar[i].SetClaimed( CwwLib.Cww.duClaimed[distId] > 0 ? true : false);
      }
      if(CwwLib.Cww.duProgress[distId] >= CwwLib.Cww.duThreshold[distId] && CwwLib.Cww.duClaimed[distId] == 0) {
        aBar[i].ShakeStart();
      } else {
        aBar[i].ShakeStop();
      }
      distId++;
		}
	}
	
	private void ReArrangeAc() {
		// Rows are 2 units apart below bar 0, so the bar at reArrange[5] goes 10 units down. Bar
		// 0's position is read on every pass, so rows stay aligned only when reArrange[0] is 0.
		for(int i = 0;i < 35;i++) {
			aBar[reArrange[i]].transform.position = aBar[ 0].transform.position + new Vector3( 0f, i * -2f, 0f);
		}
	}
	
	/// <summary>
	/// Hash covers userId, mr.name and secretKey; a failure is only logged.
	/// </summary>
	IEnumerator LoadUnlockedCar() {
    Log.Push(CwwLib.Cww.loadunlockedcarurl);
		string   hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.mr.name + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.loadunlockedcarurl + "userId=" + WWW.EscapeURL( CwwLib.Cww.userId) + "&name=" + WWW.EscapeURL( CwwLib.Cww.mr.name) + "&hash=" + hash;
		WWW hs_get = new WWW(post_url);
		yield return hs_get;
		if(hs_get.error != null) {
			Debug.Log( hs_get.error);
		} else {
			CwwLib.Cww.DecryptUnlockedCar( hs_get.text);
		}
	}
	
}
