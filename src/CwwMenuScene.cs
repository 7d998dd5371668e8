/*
 * Base for each menu screen: Init and DeInit show and hide the screen with its background, and
 * Update turns touch-began events into raycasts that pass any hit CwwButton to Select. Select
 * shakes the button, plays the click sound, and either moves to another screen through the shared
 * CwwMenuController or, for Start, calls the decrease-life endpoint and moves to the loader stage
 * only on a positive reply. CoreSetting.acceptInput gates Select and stays false while that
 * request is pending. Subclasses override Update0 for per-frame work and reuse UpdateWallet and
 * ReceiveGift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CwwLib;
public class CwwMenuScene : UnityEngine.MonoBehaviour
{
	
	public enum LogEvent
	{
		IdlingAtHome,
		ViewingAchievement,
		UpgradingItem,
		ViewingRanking,
		Shopping,
		SelectingCar,
		Playing,
		HomeStart,
		HomeEnd,
		AchieveStart,
		AchieveEnd,
		UpgradeStart,
		UpgradeEnd,
		RankingStart,
		RankingEnd,
		ShoppingStart,
		ShoppingEnd,
		CarStart,
		CarEnd,
		PlayStart,
		PlayEnd,
		Buy,
		FB_share
	}

	public CwwLucy lucy;
	

	public LogGuy Log;
	
	/// <summary>
	/// While true, Update skips Update0 and all input; Init clears it.
	/// </summary>
	public bool waiting;
	
	public int currentScene;
	public CwwMenuController controller;
	
	public CwwMenuCarController carController;
	
	public UnityEngine.Camera _camera;
	
	/// <summary>
	/// Event name that Init sends to the analytics logger.
	/// </summary>
	public string logEvent;
	
	public UnityEngine.GameObject _bg;
	public UnityEngine.GameObject _setting;
	
	public VelvelinMenuMoneyBar _moneyBar;
	public VelvelinMenuWheelBar _wheelBar;
	
	// Input
	protected UnityEngine.Touch touch;
	protected UnityEngine.Touch ix;
	
	protected UnityEngine.Ray ray;
	
	protected UnityEngine.RaycastHit hit;
	public CwwMenuScene()
	{
	}

	/// <summary>
	/// The argument r is not used in this base version.
	/// </summary>
	public virtual void Init(int r)
	{
		// What the last screen got from the server is kept, so that the CoreSetting.Load of Home,
		// Ranking and Upgrade reads it back instead of the values saved at boot.
		CoreSetting.Save();
		waiting = false;
		_bg.SetActive(true);
		gameObject.SetActive(true);
		CwwLib.Cww.FlurryLog(logEvent, false);
	}

	/// <summary>
	/// Hides the background and this object; r is ignored here.
	/// </summary>
	public virtual void DeInit(int r)
	{
		_bg.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Needs objects named +LogGuy and -lucy in the scene; a subclass that overrides Start without
	/// calling base leaves these at their inspector values.
	/// </summary>
	protected virtual void Start()
	{
		Log = UnityEngine.GameObject.Find("+LogGuy").GetComponent<LogGuy>();
		lucy = UnityEngine.GameObject.Find("-lucy").GetComponent<CwwLucy>();
	}
	// Input
	protected virtual void Update()
	{
		if (waiting)
		{
			return;
		}
		// Runs before input handling, so the subclass's per-frame work happens before any Select
		// in the same frame.
		Update0();
		if (UnityEngine.Input.touchCount > 0)
		{
			for (int i = 0; i < UnityEngine.Input.touches.Length; i++)
			{
				touch = UnityEngine.Input.touches[i];
				if (touch.phase == UnityEngine.TouchPhase.Began)
				{
					UpdateRay();
					// Only colliders carrying a CwwButton count; the collider's object name picks
					// the action in Select.
					if (UnityEngine.Physics.Raycast(ray, out hit, 262144f) && hit.collider.gameObject.GetComponent<CwwButton>() != null)
					{
						Select(hit.collider.gameObject.GetComponent<CwwButton>(), hit.collider.name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing while acceptInput is false, which also skips the tutorial hook and the shake.
	/// </summary>
	protected virtual void Select(CwwButton btn, string name)
	{
		if (!CoreSetting.acceptInput)
		{
			return;
		}
		if (Tutorial.instance != null)
		{
			Tutorial.instance.MenuSceneButtonClicked(btn, name);
		}
		btn.Shake();
		if (name != "Start")
		{
			controller.vF_Huh7_3.Play();
		}
		switch (name)
		{
		case "Start":
			// Locked car: a message appears only from tutorial step 10 on; before that the tap is
			// ignored.
			if (!CoreSetting._carUnlock[CoreSetting.curCar])
			{
				if (Tutorial.tutorialStep >= 10)
				{
					lucy.ShowLucy("You don't own the car!", 2f);
				}
			}
			else
			{
				CheckStartConditions();
			}
			break;
		case "Add_wheel":
			// Each add-currency button opens the item shop scene at index 2 with its own Init
			// argument: 5 for wheels, 4 for coins, 3 for gems.
			DeInit(0);
			controller._menuScene[2].Init(5);
			_wheelBar.UpdateText();
			break;
		case "Add_coin":
			_moneyBar.UpdateText();
			DeInit(0);
			controller._menuScene[2].Init(4);
			break;
		case "Add_gem":
			DeInit(0);
			controller._menuScene[2].Init(3);
			_moneyBar.UpdateText();
			break;
		// This screen is hidden before GoTo initialises the target, so choosing the current screen
		// shows it again.
		case "0-btnHome":
			DeInit(0);
			controller.GoTo("Home");
			break;
		case "1-btnRanking":
			DeInit(0);
			controller.GoTo("Ranking");
			break;
		case "2-btnItemShop":
			DeInit(0);
			controller.GoTo("ItemShop");
			break;
		case "3-btnCarShop":
			DeInit(0);
			controller.GoTo("CarShop");
			break;
		case "4-btnUpgradeItemBox":
			DeInit(0);
			controller.GoTo("UpgradeItem");
			break;
		case "5-btnAchieve":
			DeInit(0);
			controller.GoTo("Achievement");
			break;
		case "6-btnSetting":
			DeInit(0);
			controller.GoTo("Setting");
			break;
		}
	}
	// Checkin condition
	private void CheckStartConditions()
	{
		StartCoroutine(CheckStartCondition());
	}

	/// <summary>
	/// Blocks input during the request and re-enables it on failure or success. Both conditions, a
	/// positive server count and the car being unlocked, must hold for the loader stage to start.
	/// Example: a reply of 3 with the car unlocked starts loading; 0 or an empty body does not.
	/// </summary>
	private System.Collections.IEnumerator CheckStartCondition()
	{
		CoreSetting.acceptInput = false;
		// The request carries userId and an MD5 of it with the key appended.
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		UnityEngine.WWW hs_get = new UnityEngine.WWW(CwwLib.Cww.decreaselifeurl + "userId=" + UnityEngine.WWW.EscapeURL(CwwLib.Cww.userId) + "&hash=" + hash);
		yield return hs_get;
		if (hs_get.error != null)
		{
			UnityEngine.Debug.Log(hs_get.error);
			CoreSetting.acceptInput = true;
		}
		else
		{
			CoreSetting.acceptInput = true;
			List<bool> conditions = new List<bool>();
			string result = hs_get.text;
			conditions.Add(result.Length > 0 && Convert.ToInt32(result) > 0);
			conditions.Add(CoreSetting._carUnlock[CoreSetting.curCar]);
			bool goodToGo = true;
			for (int i = 0; i < conditions.Count; i++)
			{
				if (!conditions[i])
				{
					goodToGo = false;
				}
			}
			if (goodToGo)
			{
				controller.SetStage("Loader");
			}
		}
	}

	protected void UpdateRay()
	{
		ray = _camera.ScreenPointToRay(touch.position);
	}

	/// <summary>
	/// Activates only button[i0]; an out-of-range i0 hides them all.
	/// </summary>
	protected void Toggler(UnityEngine.GameObject[] button, int i0)
	{
		for (int i = 0; i < button.Length; i++)
		{
			button[i].SetActive(i == i0);
		}
	}

	/// <summary>
	/// Per-frame hook for subclasses; not called while waiting.
	/// </summary>
	protected virtual void Update0()
	{
	}

	/// <summary>
	/// Reads coin, gem and life from tab-separated fields 2, 3 and 4, then refreshes the money bar.
	/// Example: a, b, 120, 5, 3 gives coin 120, gem 5 and life 3.
	/// </summary>
	protected System.Collections.IEnumerator UpdateWallet()
	{
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + UnityEngine.WWW.EscapeURL(CwwLib.Cww.mr.id) + "&hash=" + hash;
		UnityEngine.WWW hs_get = new UnityEngine.WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null)
		{
			UnityEngine.Debug.Log(hs_get.error);
		}
		else
		{
			string[] buffer = hs_get.text.Split('\t');
			CoreSetting.coin = Convert.ToInt32(buffer[2]);
			CoreSetting.gem = Convert.ToInt32(buffer[3]);
			CoreSetting.life = Convert.ToInt32(buffer[4]);
			_moneyBar.UpdateText();
		}
	}

	protected System.Collections.IEnumerator ReceiveGift()
	{
		// The loader is hidden after the request whatever its outcome.
		CwwLib.Cww.ShowLoader("Syncing...", "Receiving Gift.");
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.receivegifturl + "userId=" + UnityEngine.WWW.EscapeURL(CwwLib.Cww.userId) + "&hash=" + hash;
		UnityEngine.WWW hs_get = new UnityEngine.WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null)
		{
			UnityEngine.Debug.Log(hs_get.error);
		}
		else
		{
			// The callback ignores each gift, so only the decryption call itself has an effect.
			CwwLib.Cww.DecryptReceiveGift(hs_get.text, (int giftCount, int itemId, int amount) => { });
		}
		CwwLib.Cww.HideLoader();
	}
}
