/*
 * Drives the menu scene. At Start it initialises play data, passes the user id to an external SDK,
 * asks for a review and shows the first menu scene. GoTo maps a screen name to a _menuScene entry,
 * and SetStage switches to Loader or Shared, which ChangeState starts as a coroutine found by the
 * enum name. Shared waits for a tap on the Start collider, then hands over to Loader, which loads
 * the play scene after half a second.
 */
using System.Collections;
using CwwLib;
public class CwwMenuController : UnityEngine.MonoBehaviour
{
	
	/// <summary>
	/// Names double as coroutine method names through ChangeState; Loader and Shared have matching
	/// methods here.
	/// </summary>
	private enum State
	{
		Home,
		Item,
		Car,
		Loader,
		Shared
	}

	public UnityEngine.GameObject loadingIndicator;
	
	/// <summary>
	/// Starts as Home, the enum's default value.
	/// </summary>
	private State state;
	
	public UnityEngine.Camera _camera;
	public CwwMenuScene[] _menuScene;
	
	// Input
	private UnityEngine.Touch touch;
	
	private UnityEngine.Ray ray;

	private UnityEngine.RaycastHit hit;
	private UnityEngine.AsyncOperation async;
	/// <summary>
	/// Played by CwwMenuScene.Select on every button tap except Start.
	/// </summary>
	public UnityEngine.AudioSource vF_Huh7_3;
	public CwwMenuController()
	{
	}

	private void Start()
	{
		CwwPlayData playData = new CwwPlayData();
		playData.Init();
		TapjoyAndroid.setUserId(CwwLib.Cww.userId);
		EtceteraAndroid.askForReview(0, 24, 24, "Car Wow", "Please rate us. Thx!", false);
		// Clearing the flag keeps the extra Init(1) from repeating on later loads unless something
		// sets it again.
		if (CoreSetting.startup)
		{
			CoreSetting.startup = false;
			ToggleScene(_menuScene, 0, 0);
			_menuScene[0].Init(1);
		}
		else
		{
			ToggleScene(_menuScene, 0, 0);
		}
	}
	// Request a random upgrade
	private System.Collections.IEnumerator UpgradeRandom()
	{
		int itemId = 8;
		// The hash covers the same strings sent as userId and carId, in that order, followed by
		// the key.
		string hash = CwwLib.Cww.Md5Sum("50" + itemId + CwwLib.Cww.secretKey);
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		form.AddField("userId", "50");
		form.AddField("carId", itemId.ToString());
		form.AddField("hash", hash);
		string post_url = CwwLib.Cww.upgraderandomurl;
		UnityEngine.WWW hs_get = new UnityEngine.WWW(post_url, form);
		yield return hs_get;
		CwwLib.Cww.HideLoader();
		if (hs_get.error != null)
		{
			UnityEngine.Debug.Log(hs_get.text);
			UnityEngine.Debug.Log(hs_get.error);
		}
		else
		{
			UnityEngine.Debug.Log(hs_get.text);
		}
	}
	// Get user data
	private System.Collections.IEnumerator LoadUserInfo()
	{
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.mr.id + CwwLib.Cww.secretKey);
		string post_url = CwwLib.Cww.loaduserinfourl + "facebookId=" + UnityEngine.WWW.EscapeURL(CwwLib.Cww.mr.id) + "&hash=" + hash;
		if (CwwLib.Cww.fullwallet)
		{
			post_url = CwwLib.Cww.fullwalleturl + "facebookId=" + UnityEngine.WWW.EscapeURL(CwwLib.Cww.mr.id) + "&hash=" + hash;
		}
		UnityEngine.WWW hs_get = new UnityEngine.WWW(post_url);
		yield return hs_get;
		if (hs_get.error != null)
		{
			UnityEngine.Debug.Log(hs_get.error);
		}
		else
		{
			CwwLib.Cww.DecryptUserInfo(hs_get.text);
		}
	}

	public void Do(string s)
	{
	}

	/// <summary>
	/// Unknown names do nothing. The caller deinitialises its own scene first, as
	/// CwwMenuScene.Select does before calling this.
	/// </summary>
	public void GoTo(string s)
	{
		switch (s)
		{
		case "Home":
			_menuScene[0].Init(S.Pop);
			break;
		case "Ranking":
			_menuScene[1].Init(S.Pop);
			break;
		case "ItemShop":
			_menuScene[2].Init(S.Pop);
			break;
		case "CarShop":
			_menuScene[3].Init(S.Pop);
			break;
		case "UpgradeItem":
			_menuScene[4].Init(S.Pop);
			break;
		case "Achievement":
			_menuScene[5].Init(S.Pop);
			break;
		case "Setting":
			_menuScene[6].Init(S.Pop);
			break;
		}
	}

	/// <summary>
	/// Loader also clears the shader cache first; other strings are ignored.
	/// </summary>
	public void SetStage(string s)
	{
		switch (s)
		{
		case "Loader":
			UnityEngine.Handheld.ClearShaderCache();
			state = State.Loader;
			ChangeState();
			break;
		case "Shared":
			state = State.Shared;
			ChangeState();
			break;
		}
	}
	// Shared
	private System.Collections.IEnumerator Shared()
	{
		float t = 0f;
		while (state == State.Shared)
		{
			t += UnityEngine.Time.deltaTime;
			if (UnityEngine.Input.touchCount > 0)
			{
				for (int i = 0; i < UnityEngine.Input.touches.Length; i++)
				{
					touch = UnityEngine.Input.touches[i];
					if (touch.phase == UnityEngine.TouchPhase.Began)
					{
						UpdateRay();
						// 262144 is the ray's maximum distance.
						if (UnityEngine.Physics.Raycast(ray, out hit, 262144f) && hit.collider.name == "Start")
						{
							hit.collider.gameObject.GetComponent<CwwButton>().Shake();
							state = State.Loader;
						}
					}
				}
			}
			// Yielding 0 waits one frame.
			yield return 0;
		}
		ChangeState();
	}
	// Load the play scene
	private System.Collections.IEnumerator Loader()
	{
		// Waits 0.5 s, the same length as CwwBtnStart's shake delay, before switching levels.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		UnityEngine.Application.LoadLevel(CoreSceneManager.LoadPlay);
	}

	public void FadeColorTo(UnityEngine.GameObject g, UnityEngine.Color col, float time)
	{
		// Tweens all four colour channels of g toward col over time seconds.
		iTween.ColorTo(g, iTween.Hash("r", col.r, "g", col.g, "b", col.b, "a", col.a, "time", time));
	}

	public void FadeTo(float a, float time = 0.2f)
	{
	}

	/// <summary>
	/// Starting by name needs a method with exactly that name in this class.
	/// </summary>
	private void ChangeState()
	{
		StartCoroutine(state.ToString());
	}

	private void UpdateRay()
	{
		ray = _camera.ScreenPointToRay(touch.position);
	}

	/// <summary>
	/// Deinitialises every scene with sel, then initialises _menuScene[i0], not scenes[i0]; if i0
	/// is out of range, target stays 0.
	/// </summary>
	protected void ToggleScene(CwwMenuScene[] scenes, int i0, int sel = 0)
	{
		int target = 0;
		for (int i = 0; i < scenes.Length; i++)
		{
			scenes[i].DeInit(sel);
			if (i == i0)
			{
				target = i;
			}
		}
		_menuScene[target].Init(S.Pop);
	}
}
