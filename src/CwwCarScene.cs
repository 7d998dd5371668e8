/*
 * Runs the car selection menu. The player swipes between cars, sees each car's four stats as bars
 * and numbers, buys locked cars, and in an upgrade panel raises power, speed, fuel and control
 * levels through server requests. Init(r) sets up the panel for a mode code, and PopUpgrade and
 * HideUpgrade switch modes by calling DeInit and then Init again. sel3 records whether the upgrade
 * panel is open, and sel0 records the tab to return to. Shared state lives in the static
 * CoreSetting (current car, unlock flags, upgrade levels) and in carUpgradePrices, which
 * LoadCarPrices fills from the server and UpdateUpgradeBtn2 reads. Each coroutine posts a form
 * carrying a digest from Md5Sum, splits the tab-separated reply, then refreshes prices and the
 * wallet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;

using System.Xml.Serialization;



public class CwwCarScene : CwwMenuScene {
	
	//Swipe
	Vector2 swipe0, swipe1;
	
	/// <summary>
	/// stat is a scratch index reused in Update for the four stat bars (0 power, 1 speed, 2 fuel, 3
	/// control). sel0 is the tab last chosen (0, 1 or 2), and HideUpgrade passes it back to Init.
	/// </summary>
	int stat, sel0, sel1;
	
	/// <summary>
	/// 0 while browsing cars, 1 while the upgrade panel is open. Update0 only reads swipes at 0,
	/// and Update only handles upgrade price boxes at 1.
	/// </summary>
	public int sel3;
	
	public CwwMenuCarController _carController;
	
	public GameObject[] _myCar;
	
	public GameObject[] _showRoom;
	
	public GameObject[] _promoSale;
	
	public GameObject _upgradeCarBg;
	
	public GameObject[] _upgradeBtnGem;
	
	public GameObject[] _upgradeBtn;
	
	public GameObject[] _upgradeBtnMax;
	
	/// <summary>
	/// Per-stat arrays below are indexed 0 power, 1 speed, 2 fuel, 3 control, matching the order
	/// UpdateUpgradeBtn2 walks with its counter.
	/// </summary>
	public int[] _upgradePrice;
	
	public CwwTextNum[] _upgradePriceText;
	
	public CwwTextNum _accelLv;

	public CwwTextNum _speedLv;

	public CwwTextNum _fuelLv;

	public CwwTextNum _ctrlLv;
	
	public CwwTextNum _accel0Text;
	
	public CwwTextNum _accel1Text;



	public CwwTextNum _speed0Text;
	
	public CwwTextNum _speed1Text;



	public CwwTextNum _fuel0Text;
	
	public CwwTextNum _fuel1Text;



	public CwwTextNum _ctrl0Text;
	
	public CwwTextNum _ctrl1Text;
	
	/// <summary>
	/// Per-stat divisor that turns a stat value into a bar scale in Update. A stat equal to its
	/// entry gives an x scale of 2.38.
	/// </summary>
	public float[] _maxStat;
	
	/// <summary>
	/// _statBar0 shows the current level; _statBar1 shows the value one level higher, as a preview
	/// of the next upgrade.
	/// </summary>
	public GameObject[] _statBar0;
	
	public GameObject[] _statBar1;

	/// <summary>
	/// Index into _selectPos, from 0 (all) to 4 (control), so _selectPos needs at least five
	/// entries.
	/// </summary>
	public int _category;

	public GameObject _select;

	public Transform[] _selectPos;
	
	public VelvelinNameplate _nameplate;
	
	/// <summary>
	/// One object per car selection index. Toggler(index, array) leaves only the one for the
	/// selected car active.
	/// </summary>
	public GameObject[] egg;
	
	/// <summary>
	/// Entry 0 is the coin price display and entry 1 the gem price display; UpdateCarPrice shows at
	/// most one of them.
	/// </summary>
	public GameObject[] _priceCar;
	
	public CwwTextNum _priceCarNum;
	
	/// <summary>
	/// Display multipliers used only for the numeric stat texts, not for the bars. Example: basePow
	/// 10, gain 2, level 3 gives (int)(10*3 + 2*3*3) = 48.
	/// </summary>
	float mulPow = 3f;
	
	float mulSpeed = 3f;
	
	float mulFuel = 6f;
	
	float mulControl = 5f;
	
	int carPrice = 0;
	
	/// <summary>
	/// One entry per row of the LoadCarPrices reply, indexed by car id. It stays null until that
	/// coroutine finishes, so UpdateUpgradeBtn2 needs it loaded first.
	/// </summary>
	private List<CarUpgradePriceObject> carUpgradePrices;
	
	public GameObject[] specialDescription;
	
	/// <summary>
	/// Cleared at the start of LoadAchievementData and set only after a successful reply.
	/// </summary>
	public bool acLoaded = false;
	
	public CwwCarScene () : base () {

	}

	public override void Init( int r)
	{
		// Runs on every Init, including the re-Init done by PopUpgrade and HideUpgrade, so both
		// the notification scheduling and the achievement load repeat on each panel switch.
		CwwLib.Cww.ScheduleLocalNotification(5, "Login today to get reward.", "CAR WOW the most fantasy racing game you ever seen!!!", "I need you :3");
		
		logEvent = LogEvent.SelectingCar.ToString();
		waiting = false;
		
		Handheld.ClearShaderCache();
		
		// Stored before base.Init so the base class sees the new mode.
		currentScene = r;
		base.Init(r);
		
		//LOAD Achievement
		StartCoroutine(LoadAchievementData());
		
		_setting.SetActive(true);
		
		_moneyBar.Show();
		_wheelBar.Hide();
		
		// Shows the marker object for whichever car the controller currently has selected.
		Toggler(_carController.GetSel(), egg);
		
		UpdateCarPrice();
		// r picks the layout. The S.Pop case resets everything and starts the price download; 1
		// opens the showroom tab; 2 opens the promo tab; 10 opens the upgrade panel with its
		// buttons and price texts visible.
		switch ( r)
		{
			case S.Pop :
				
				sel0 = 0;
				sel3 = 0;
			
				carController.SetState(1);
				carController.SetPos(2);
				
				_upgradeCarBg.SetActive(false);
				for (int i = 0; i < _upgradeBtn.Length; i++) {
					_upgradeBtn[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnGem.Length; i++) {
					_upgradeBtnGem[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnMax.Length; i++) {
					_upgradeBtnMax[i].SetActive(false);
				}
				foreach (CwwTextNum c in _upgradePriceText) {
					c.gameObject.SetActive(false);
				}
				
				_accelLv.Reset();
				_speedLv.Reset();
				_fuelLv.Reset();
				_ctrlLv.Reset();
				
				_accel0Text.Reset();
				_accel1Text.Reset();
				_speed0Text.Reset();
				_speed1Text.Reset();
				_fuel0Text.Reset();
				_fuel1Text.Reset();
				_ctrl0Text.Reset();
				_ctrl1Text.Reset();
				
				_nameplate.Choose(CoreSetting.curCar);
				
				// Only this entry path fetches upgrade prices, so case 10 depends on this load
				// having completed earlier.
				StartCoroutine(LoadCarPrices());
			break;
			
			case 1 :
			
				sel0 = 1;

				carController.SetPos(2);
				
				Toggler(_myCar, 0);
				Toggler(_showRoom, 1);
				Toggler(_promoSale, 0);
				
				_upgradeCarBg.SetActive(false);
				for (int i = 0; i < _upgradeBtn.Length; i++) {
					_upgradeBtn[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnGem.Length; i++) {
					_upgradeBtnGem[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnMax.Length; i++) {
					_upgradeBtnMax[i].SetActive(false);
				}
				foreach (CwwTextNum c in _upgradePriceText) {
					c.gameObject.SetActive(false);
				}
				
				_accelLv.Reset();
				_speedLv.Reset();
				_fuelLv.Reset();
				_ctrlLv.Reset();
				
				_accel0Text.Reset();
				_accel1Text.Reset();
				_speed0Text.Reset();
				_speed1Text.Reset();
				_fuel0Text.Reset();
				_fuel1Text.Reset();
				_ctrl0Text.Reset();
				_ctrl1Text.Reset();

			break;
			
			case 2 :
			
				sel0 = 2;
				
				carController.SetPos(2);
				
				Toggler(_myCar, 0);
				Toggler(_showRoom, 0);
				Toggler(_promoSale, 1);
				
				_upgradeCarBg.SetActive(false);
				for (int i = 0; i < _upgradeBtn.Length; i++) {
					_upgradeBtn[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnGem.Length; i++) {
					_upgradeBtnGem[i].SetActive(false);
				}
				for (int i = 0; i < _upgradeBtnMax.Length; i++) {
					_upgradeBtnMax[i].SetActive(false);
				}
				foreach (CwwTextNum c in _upgradePriceText) {
					c.gameObject.SetActive(false);
				}
				
				_accelLv.Reset();
				_speedLv.Reset();
				_fuelLv.Reset();
				_ctrlLv.Reset();
				
				_accel0Text.Reset();
				_accel1Text.Reset();
				_speed0Text.Reset();
				_speed1Text.Reset();
				_fuel0Text.Reset();
				_fuel1Text.Reset();
				_ctrl0Text.Reset();
				_ctrl1Text.Reset();
			break;
			
			case 10 :

			carController.SetPos(2);
				
			// Only the coin buttons are switched on here; UpdateUpgradeBtn2 then picks coin, gem
			// or max for each stat from its level.
			_upgradeCarBg.SetActive(true);
			for (int i = 0; i < _upgradeBtn.Length; i++) {
				_upgradeBtn[i].SetActive(true);
			}
			for (int i = 0; i < _upgradeBtnGem.Length; i++) {
				_upgradeBtnGem[i].SetActive(false);
			}
			for (int i = 0; i < _upgradeBtnMax.Length; i++) {
				_upgradeBtnMax[i].SetActive(false);
			}
			foreach (CwwTextNum c in _upgradePriceText) {
				c.gameObject.SetActive(true);
			}
			
			UpdateUpgradeBtn2();
			break;
		}
	}
	
	public override void DeInit (int r){
		base.DeInit(r);
		
		Log.Push("DeInit");
		
		// When leaving while a locked car is shown, the controller is set back to the last valid
		// car. When the shown car is owned, it becomes the new valid car.
		if ( !CoreSetting._carUnlock[CoreSetting.curCar])
		{
			carController.SetAlone(CoreSetting.validCar);
		}
		else
		{
			CoreSetting.validCar = CoreSetting.curCar;
		}
		
		gameObject.SetActive(false);
	}
	
	protected override void Select(CwwButton btn, string name)
	{
		// The base class sees every press; the switch below is skipped while
		// CoreSetting.acceptInput is false.
		base.Select( btn, name);
		if (!CoreSetting.acceptInput) { return; }
		
		switch ( name)
		{
			// Both price buttons buy CoreSetting.curCar; the server decides whether the balance
			// covers it.
			case "btnPriceCoin" :
				if (CoreSetting.coin >= 0) {
					StartCoroutine(BuyCar (CoreSetting.curCar, "coin"));
				}
			break;
			case "btnPriceGem" :
				StartCoroutine(BuyCar (CoreSetting.curCar, "gem"));
			break;
			
			case "car_button_mycar0" :
				sel0 = 0;
				Toggler(_myCar, 1);
				Toggler(_showRoom, 0);
				Toggler(_promoSale, 0);
			break;

			case "car_button_showroom0" :
				sel0 = 1;
				Toggler(_myCar, 0);
				Toggler(_showRoom, 1);
				Toggler(_promoSale, 0);
			break;
			
			case "car_button_promo0" :
				sel0 = 2;
				Toggler(_myCar, 0);
				Toggler(_showRoom, 0);
				Toggler(_promoSale, 1);
			break;

			
			// The same button opens the upgrade panel when browsing and closes it when it is open,
			// keyed on sel3.
			case "car_button_upgrade" :
				if (sel3 == 0) {
					PopUpgrade();
				}
				else if (sel3 == 1) {
					HideUpgrade();
				}
			break;
			
			case "post_but"  :
				StartCoroutine(CwwLib.Cww.postImageToFacebook(this, false, null));
			break;
		}
		
		// Runs for every button name; only the five category names change anything there.
		HandleCategory(name);
	}
	
	void HandleCategory( string name)
	{
		// Seconds for iTween to slide the selection highlight to the chosen category position.
		float time = 0.5f;
		switch ( name)
		{
			case "btnCarAll" :
			
				_category = 0;
				iTween.MoveTo(_select, _selectPos[_category].position, time);

			break;
			
			case "btnCarPower" :
				_category = 1;
				iTween.MoveTo(_select, _selectPos[_category].position, time);
			break;
			
			case "btnCarSpeed" :
				_category = 2;
				iTween.MoveTo(_select, _selectPos[_category].position, time);
			break;
			
			case "btnCarFuel" :
				_category = 3;
				iTween.MoveTo(_select, _selectPos[_category].position, time);
			break;
			
			case "btnCarControl" :
				_category = 4;
				iTween.MoveTo(_select, _selectPos[_category].position, time);
			break;
		}
	}
	
	protected override void Update()
	{		
		base.Update();
		
		if (Input.touchCount > 0) 
		{
			for (int i = 0; i < Input.touches.Length; i++) 
			{
				ix = Input.touches[i];
				switch (ix.phase) {
					case TouchPhase.Began:
						// Upgrade presses are handled only while the upgrade panel is open, and
						// only for a collider that carries a CwwButton.
						if ( sel3 == 1 && hit.collider.gameObject.GetComponent<CwwButton>())
						{
							switch( hit.collider.name)
							{
								// Price boxes 1 to 4 map to the type strings upPow, upSpeed,
								// upFuel and upControl sent to the server. A locked car cannot be
								// upgraded.
								case "car_box_price1" :
								
									if (CoreSetting._carUnlock[CoreSetting.curCar])
									{
										StartCoroutine(UpgradeCar("upPow") );
									}
									
								break;
								
								case "car_box_price2" :

									if (CoreSetting._carUnlock[CoreSetting.curCar])
									{
										StartCoroutine(UpgradeCar("upSpeed") );
									}
								
								
								break;
								
								case "car_box_price3" :

								
									if (CoreSetting._carUnlock[CoreSetting.curCar])
									{
										StartCoroutine(UpgradeCar("upFuel") );
									}
								
								break;
								
								case "car_box_price4" :

								
									if (CoreSetting._carUnlock[CoreSetting.curCar])
									{
										StartCoroutine(UpgradeCar("upControl") );
									}
								
								break;
							}
							// Refreshes the money text right away; the server reply later triggers
							// UpdateWallet.
							_moneyBar.UpdateText();
						}
						
						break;
					case TouchPhase.Moved:
						
						break;
					case TouchPhase.Stationary:
					
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						
						break;
				}
			}
		}
				
		// Bars are recomputed every frame as (base + level * gain) / max * 2.38. Example: base 40,
		// level 2, gain 5, max 200 gives 0.595 now and (40 + 15) / 200 * 2.38 = 0.6545 for the
		// next-level bar.
		stat = 0;
		iTween.ScaleUpdate(_statBar0[stat], new Vector3( 
			(CoreSetting.basePow[CoreSetting.curCar] + CoreSetting.upgradeLvPow[CoreSetting.curCar] * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		iTween.ScaleUpdate(_statBar1[stat], new Vector3( 
			(CoreSetting.basePow[CoreSetting.curCar] + (CoreSetting.upgradeLvPow[CoreSetting.curCar]+ 1 ) * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		
		// Speed subtracts 100 before scaling. Example: base 180, level 0, max 100 gives (180 -
		// 100) / 100 * 2.38 = 1.904.
		stat = 1;
		iTween.ScaleUpdate(_statBar0[stat], new Vector3( 
			(CoreSetting.baseSpeed[CoreSetting.curCar] + CoreSetting.upgradeLvSpeed[CoreSetting.curCar] * CoreSetting.statGain[stat] - 100 )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		iTween.ScaleUpdate(_statBar1[stat], new Vector3( 
			(CoreSetting.baseSpeed[CoreSetting.curCar] + (CoreSetting.upgradeLvSpeed[CoreSetting.curCar]+ 1 ) * CoreSetting.statGain[stat] - 100)
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		
		stat = 2;
		iTween.ScaleUpdate(_statBar0[stat], new Vector3( 
			(CoreSetting.baseFuel[CoreSetting.curCar] + CoreSetting.upgradeLvFuel[CoreSetting.curCar] * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		iTween.ScaleUpdate(_statBar1[stat], new Vector3( 
			(CoreSetting.baseFuel[CoreSetting.curCar] + (CoreSetting.upgradeLvFuel[CoreSetting.curCar]+ 1 ) * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		
		stat = 3;
		iTween.ScaleUpdate(_statBar0[stat], new Vector3( 
			(CoreSetting.baseControl[CoreSetting.curCar] + CoreSetting.upgradeLvControl[CoreSetting.curCar] * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		iTween.ScaleUpdate(_statBar1[stat], new Vector3( 
			(CoreSetting.baseControl[CoreSetting.curCar] + (CoreSetting.upgradeLvControl[CoreSetting.curCar]+ 1 ) * CoreSetting.statGain[stat] )
			/ _maxStat[stat] * 2.38f, 1f, 1f), 1f);
		
		// ls holds cars 8, 11, 12 and 13 and ls2 holds car 9. UpdateCarPrice shows no price for
		// these same five ids, so a locked one shows a description panel instead.
		List<int> ls = new List<int>();
		List<int> ls2 = new List<int>();
		
		ls.Add(8);
		ls.Add(11);
		ls.Add(12);
		ls.Add(13);
		
		ls2.Add(9);
		
		// Owned cars never show a special description.
		if ( CoreSetting._carUnlock[CoreSetting.curCar])
		{
			specialDescription[0].SetActive(false);
			specialDescription[1].SetActive(false);
		}
		else
		{
			if (ls.Contains(CoreSetting.curCar))
			{
				specialDescription[0].SetActive(true);
				specialDescription[1].SetActive(false);
			}
			else if (ls2.Contains(CoreSetting.curCar))
			{
				specialDescription[0].SetActive(false);
				specialDescription[1].SetActive(true);
			}
			else
			{
				specialDescription[0].SetActive(false);
				specialDescription[1].SetActive(false);
			}
		}
	}
	
	protected override void Update0()
	{
		// Swipes are read only when the upgrade panel is closed, and only for a touch between 48%
		// and 90% of the screen height. The first check reads ix as it stands before the loop.
		if ( sel3 == 0)
		{
			if (ix.position.y > Screen.height * 0.48f)
			{
				if (ix.position.y < Screen.height * 0.9f && Input.touchCount > 0)
				{
					for (int i = 0; i < Input.touches.Length; i++) 
					{
						ix = Input.touches[i];
						switch (ix.phase) {
							case TouchPhase.Began:
								// Positions are passed as a fraction of screen width, so the drag
								// threshold does not depend on resolution.
								StartDrag(ix.position.x / Screen.width);
								break;
							case TouchPhase.Moved:
								CheckDrag(ix.position.x / Screen.width);
								break;
							case TouchPhase.Stationary:
							
								break;
							case TouchPhase.Ended:
							case TouchPhase.Canceled:
								EndDrag();
								break;
						}
					}
				}
			}
		}
	}
	
	public bool dragActive {get;set;}
	public float dragX0 {get;set;}
	public float dragX1 {get;set;}
	/// <summary>
	/// Fraction of screen width a finger must travel to change car; StartDrag sets it to 0.05.
	/// </summary>
	public float dragTreshold {get;set;}
	public int itemTotal {get;set;}
	
	public void StartDrag(float x)
	{
		dragActive = true;
		dragX0 = x;
		dragX1 = x;
		// Example: a drag starting at x 0.40 that reaches 0.46 has moved 0.06, which exceeds 0.05,
		// so CheckDrag calls DragRight.
		dragTreshold = 0.05f;
		itemTotal = 3;
	}
	
	public void CheckDrag(float x)
	{
		// Does nothing after EndDrag until the next touch Began, so one swipe changes at most one
		// car however far the finger travels.
		if ( dragActive)
		{
			dragX1 = x;
			if ( dragX1 - dragX0 > dragTreshold)
			{
				DragRight();
			}
			else if ( dragX1 - dragX0 < -dragTreshold)
			{
				DragLeft();
			}
		}
	}
	
	public void DragRight()
	{
		// A rightward finger movement calls the controller's DragLeft, and a leftward one calls
		// DragRight. The nameplate then reads CoreSetting.curCar after the controller call.
		_carController.DragLeft();
		_nameplate.Choose(CoreSetting.curCar);
		
		_carController.SetState(1);
		_carController.RePos();
		// Ending the drag here makes each car change a single step.
		EndDrag();
	}
	
	public void DragLeft()
	{
		_carController.DragRight();
		_nameplate.Choose(CoreSetting.curCar);
		
		_carController.SetState(1);
		_carController.RePos();
		EndDrag();
	}
	
	/// <summary>
	/// Also runs on every touch end or cancel from Update0, so CoreSetting.Save runs after every
	/// swipe gesture.
	/// </summary>
	public void EndDrag()
	{
		Toggler(_carController.GetSel(), egg);
		
		dragActive = false;
		
		UpdateCarPrice();
		
		CoreSetting.Save();
	}
	
	/// <summary>
	/// Deactivates every element and then activates only index i, which must be a valid index into
	/// go.
	/// </summary>
	void Toggler( int i, GameObject[] go)
	{
		foreach ( GameObject g in go)
		{
			g.SetActive(false);
		}
		
		go[i].SetActive(true);
	}
	
	void UpdateCarPrice()
	{	
		// Cars 8, 9, 11, 12 and 13 are never given a visible price here.
		List<int> ls = new List<int>();
		ls.Add(11);
		ls.Add(12);
		ls.Add(13);
		ls.Add(9);
		ls.Add(8);
		
		// Both price displays are hidden first, so an owned or excluded car ends with none shown.
		_priceCar[0].SetActive(false);
		_priceCar[1].SetActive(false);
		_priceCarNum.Reset();

		
		bool isPricCar = true;
		
		if (ls.Contains(CoreSetting.curCar))
		{
			isPricCar = false;
		}
		
		if (!CoreSetting._carUnlock[CoreSetting.curCar] && isPricCar)
		{
			// A positive coin price wins; otherwise the gem price is shown. Example: carPriceCoin
			// 0 and carPriceGem 50 shows the gem display with 50.
			if ( CwwDatabank.carPriceCoin[CoreSetting.curCar] > 0)
			{
				carPrice = CwwDatabank.carPriceCoin[CoreSetting.curCar];
				_priceCar[0].SetActive(true);
				_priceCar[1].SetActive(false);
			}
			else
			{
				carPrice = CwwDatabank.carPriceGem[CoreSetting.curCar];
				_priceCar[0].SetActive(false);
				_priceCar[1].SetActive(true);
			}
			
			_priceCarNum.SetNumGold(carPrice);
		}
		
	}
	
	IEnumerator LoadCarPrices() {
        Debug.Log("LoadCarPrices");
        // The digest covers userId followed by secretKey; the plain userId is sent alongside it.
        string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CwwLib.Cww.secretKey);
	 
        WWWForm form = new WWWForm();
        form.AddField("userId", CwwLib.Cww.userId);
        form.AddField("hash", hash);

        WWW post_url = new WWW(CwwLib.Cww.loadcarpricesurl, form);
        // waiting stays true until the reply arrives.
        waiting = true;
        yield return post_url;
        waiting = false;
		
		carUpgradePrices = new List<CarUpgradePriceObject>();
		
		// Each line of the reply is one car's upgrade prices, in car id order. The last piece
		// after splitting is skipped, which drops the empty text after a trailing newline.
		string[] row = post_url.text.Split("\n"[0]);
		for ( int i = 0; i < row.Length-1; i ++ )
		{
			string[] buffer = row[i].Split("\t"[0]);
			CarUpgradePriceObject o = new CarUpgradePriceObject();
			// Slot 0 stays 0, and slots 1 to 9 take the even columns 0, 2 … 16. Example: a row
			// starting 100, 1, 200, 2 gives priceCoin[1] 100, priceGem[1] 1, priceCoin[2] 200.
			o.priceCoin = new int[10];
			o.priceCoin[0] = 0;
			o.priceCoin[1] = System.Convert.ToInt32(buffer[0]);
			o.priceCoin[2] = System.Convert.ToInt32(buffer[2]);
			o.priceCoin[3] = System.Convert.ToInt32(buffer[4]);
			o.priceCoin[4] = System.Convert.ToInt32(buffer[6]);
			o.priceCoin[5] = System.Convert.ToInt32(buffer[8]);
			o.priceCoin[6] = System.Convert.ToInt32(buffer[10]);
			o.priceCoin[7] = System.Convert.ToInt32(buffer[12]);
			o.priceCoin[8] = System.Convert.ToInt32(buffer[14]);
			o.priceCoin[9] = System.Convert.ToInt32(buffer[16]);
			
			// Gem prices take the odd columns 1, 3 … 17, so every row needs at least 18
			// tab-separated numeric fields or Convert.ToInt32 or the index throws.
			o.priceGem = new int[10];
			o.priceGem[0] = 0;
			o.priceGem[1] = System.Convert.ToInt32(buffer[1]);
			o.priceGem[2] = System.Convert.ToInt32(buffer[3]);
			o.priceGem[3] = System.Convert.ToInt32(buffer[5]);
			o.priceGem[4] = System.Convert.ToInt32(buffer[7]);
			o.priceGem[5] = System.Convert.ToInt32(buffer[9]);
			o.priceGem[6] = System.Convert.ToInt32(buffer[11]);
			o.priceGem[7] = System.Convert.ToInt32(buffer[13]);
			o.priceGem[8] = System.Convert.ToInt32(buffer[15]);
			o.priceGem[9] = System.Convert.ToInt32(buffer[17]);
			
			carUpgradePrices.Add(o);
		}
		
		UpdateCarPrice();
    }
	
	void PopUpgrade()
	{
		// DeInit runs first so a locked car is resolved back to the valid car before the upgrade
		// panel opens.
		DeInit(0);
		sel3 = 1;
		Init(10);
		
	}
	
	/// <summary>
	/// Same button logic as UpdateUpgradeBtn2, but prices come from CoreSetting.priceS, priceA or
	/// priceB by car class. A class other than S, A or B leaves the price text unchanged.
	/// </summary>
	void UpdateUpgradeBtn()
	{
		int i = 0;
		//Pow
		if (CoreSetting.upgradeLvPow[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[i].SetActive(true);
			_upgradeBtn[i].SetActive(false);
			_upgradeBtnGem[i].SetActive(false);
			_upgradePriceText[i].gameObject.SetActive(false);
		}
		else
		{
			// Levels below 8 are paid with the coin button, higher levels below the maximum with
			// the gem button.
			if (CoreSetting.upgradeLvPow[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(true);
				_upgradeBtnGem[i].SetActive(false);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			else
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(false);
				_upgradeBtnGem[i].SetActive(true);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			
			switch ( CoreSetting._carClass[CoreSetting.curCar])
			{
				case 'S' :
				_upgradePriceText[i].SetNum(CoreSetting.priceS[CoreSetting.upgradeLvPow[CoreSetting.curCar]]);
				break;
				
				case 'A' :
				_upgradePriceText[i].SetNum(CoreSetting.priceA[CoreSetting.upgradeLvPow[CoreSetting.curCar]]);
				break;
				
				case 'B' :
				_upgradePriceText[i].SetNum(CoreSetting.priceB[CoreSetting.upgradeLvPow[CoreSetting.curCar]]);
				break;
			}
		}
		
		//Speed
		i++;
		if (CoreSetting.upgradeLvSpeed[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[i].SetActive(true);
			_upgradeBtn[i].SetActive(false);
			_upgradeBtnGem[i].SetActive(false);
			_upgradePriceText[i].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvSpeed[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(true);
				_upgradeBtnGem[i].SetActive(false);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			else
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(false);
				_upgradeBtnGem[i].SetActive(true);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			
			switch ( CoreSetting._carClass[CoreSetting.curCar])
			{
				case 'S' :
				_upgradePriceText[i].SetNum(CoreSetting.priceS[CoreSetting.upgradeLvSpeed[CoreSetting.curCar]]);
				break;
				
				case 'A' :
				_upgradePriceText[i].SetNum(CoreSetting.priceA[CoreSetting.upgradeLvSpeed[CoreSetting.curCar]]);
				break;
				
				case 'B' :
				_upgradePriceText[i].SetNum(CoreSetting.priceB[CoreSetting.upgradeLvSpeed[CoreSetting.curCar]]);
				break;
			}
		}
		
		//Fuel
		i++;
		if (CoreSetting.upgradeLvFuel[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[i].SetActive(true);
			_upgradeBtn[i].SetActive(false);
			_upgradeBtnGem[i].SetActive(false);
			_upgradePriceText[i].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvFuel[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(true);
				_upgradeBtnGem[i].SetActive(false);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			else
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(false);
				_upgradeBtnGem[i].SetActive(true);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			
			switch ( CoreSetting._carClass[CoreSetting.curCar])
			{
				case 'S' :
				_upgradePriceText[i].SetNum(CoreSetting.priceS[CoreSetting.upgradeLvFuel[CoreSetting.curCar]]);
				break;
				
				case 'A' :
				_upgradePriceText[i].SetNum(CoreSetting.priceA[CoreSetting.upgradeLvFuel[CoreSetting.curCar]]);
				break;
				
				case 'B' :
				_upgradePriceText[i].SetNum(CoreSetting.priceB[CoreSetting.upgradeLvFuel[CoreSetting.curCar]]);
				break;
			}
		}
		
		//Control
		i++;
		if (CoreSetting.upgradeLvControl[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[i].SetActive(true);
			_upgradeBtn[i].SetActive(false);
			_upgradeBtnGem[i].SetActive(false);
			_upgradePriceText[i].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvControl[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(true);
				_upgradeBtnGem[i].SetActive(false);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			else
			{
				_upgradeBtnMax[i].SetActive(false);
				_upgradeBtn[i].SetActive(false);
				_upgradeBtnGem[i].SetActive(true);
				_upgradePriceText[i].gameObject.SetActive(true);
			}
			
			switch ( CoreSetting._carClass[CoreSetting.curCar])
			{
				case 'S' :
				_upgradePriceText[i].SetNum(CoreSetting.priceS[CoreSetting.upgradeLvControl[CoreSetting.curCar]]);
				break;
				
				case 'A' :
				_upgradePriceText[i].SetNum(CoreSetting.priceA[CoreSetting.upgradeLvControl[CoreSetting.curCar]]);
				break;
				
				case 'B' :
				_upgradePriceText[i].SetNum(CoreSetting.priceB[CoreSetting.upgradeLvControl[CoreSetting.curCar]]);
				break;
			}
		}
		
			_accelLv.SetNum( CoreSetting.upgradeLvPow[CoreSetting.curCar] );
			_speedLv.SetNum( CoreSetting.upgradeLvSpeed[CoreSetting.curCar] );
			_fuelLv.SetNum( CoreSetting.upgradeLvFuel[CoreSetting.curCar] );
			_ctrlLv.SetNum( CoreSetting.upgradeLvControl[CoreSetting.curCar] );
			
			// Each stat shows its current value and the value one level higher, both truncated to
			// int after applying the display multiplier.
			_accel0Text.SetNum( (int)(CoreSetting.basePow[CoreSetting.curCar]*mulPow + CoreSetting.statGain[0]*CoreSetting.upgradeLvPow[CoreSetting.curCar]*mulPow) );
			_accel1Text.SetNum( (int)(CoreSetting.basePow[CoreSetting.curCar]*mulPow + CoreSetting.statGain[0]*(CoreSetting.upgradeLvPow[CoreSetting.curCar] + 1)*mulPow) );
			_speed0Text.SetNum( (int)(CoreSetting.baseSpeed[CoreSetting.curCar]*mulSpeed + CoreSetting.statGain[1]*CoreSetting.upgradeLvSpeed[CoreSetting.curCar]*mulSpeed) );
			_speed1Text.SetNum( (int)(CoreSetting.baseSpeed[CoreSetting.curCar]*mulSpeed + CoreSetting.statGain[1]*(CoreSetting.upgradeLvSpeed[CoreSetting.curCar] + 1)*mulSpeed) );
			_fuel0Text.SetNum( (int)(CoreSetting.baseFuel[CoreSetting.curCar]*mulFuel + CoreSetting.statGain[2]*CoreSetting.upgradeLvFuel[CoreSetting.curCar]*mulFuel) );
			_fuel1Text.SetNum( (int)(CoreSetting.baseFuel[CoreSetting.curCar]*mulFuel + CoreSetting.statGain[2]*(CoreSetting.upgradeLvFuel[CoreSetting.curCar] + 1)*mulFuel) );
			_ctrl0Text.SetNum( (int)(CoreSetting.baseControl[CoreSetting.curCar]*mulControl+ CoreSetting.statGain[3]*CoreSetting.upgradeLvControl[CoreSetting.curCar]*mulControl) );
			_ctrl1Text.SetNum( (int)(CoreSetting.baseControl[CoreSetting.curCar]*mulControl+ CoreSetting.statGain[3]*(CoreSetting.upgradeLvControl[CoreSetting.curCar] + 1)*mulControl) );
	}
	
	/// <summary>
	/// For each stat in order power, speed, fuel, control, there are three outcomes. At maxUpgrade
	/// only the max marker shows. Below level 8 the coin button shows with priceCoin[level].
	/// Otherwise the gem button shows with priceGem[level]. Example: level 3 shows priceCoin[3];
	/// level 8 shows priceGem[8].
	/// </summary>
	void UpdateUpgradeBtn2()
	{
		int price = 0;
		int j = 0;
		//Pow
		if (CoreSetting.upgradeLvPow[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[j].SetActive(true);
			_upgradeBtn[j].SetActive(false);
			_upgradeBtnGem[j].SetActive(false);
			_upgradePriceText[j].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvPow[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(true);
				_upgradeBtnGem[j].SetActive(false);
				_upgradePriceText[j].gameObject.SetActive(true);
				// The table row is picked by CoreSetting.curCar, so the row order of the
				// LoadCarPrices reply must match car ids.
				price = carUpgradePrices[CoreSetting.curCar].priceCoin[CoreSetting.upgradeLvPow[CoreSetting.curCar]];
			}
			else
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(false);
				_upgradeBtnGem[j].SetActive(true);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceGem[CoreSetting.upgradeLvPow[CoreSetting.curCar]];
			}
			
			// price carries over between stats, but every non-max branch assigns it before this
			// line.
			_upgradePriceText[j].SetNum(price);
			
		}
		
		//Speed
		j++;
		if (CoreSetting.upgradeLvSpeed[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[j].SetActive(true);
			_upgradeBtn[j].SetActive(false);
			_upgradeBtnGem[j].SetActive(false);
			_upgradePriceText[j].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvSpeed[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(true);
				_upgradeBtnGem[j].SetActive(false);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceCoin[CoreSetting.upgradeLvSpeed[CoreSetting.curCar]];
			}
			else
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(false);
				_upgradeBtnGem[j].SetActive(true);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceGem[CoreSetting.upgradeLvSpeed[CoreSetting.curCar]];
			}
			
			_upgradePriceText[j].SetNum(price);
			
		}
		
		//Fuel
		j++;
		if (CoreSetting.upgradeLvFuel[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[j].SetActive(true);
			_upgradeBtn[j].SetActive(false);
			_upgradeBtnGem[j].SetActive(false);
			_upgradePriceText[j].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvFuel[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(true);
				_upgradeBtnGem[j].SetActive(false);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceCoin[CoreSetting.upgradeLvFuel[CoreSetting.curCar]];
			}
			else
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(false);
				_upgradeBtnGem[j].SetActive(true);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceGem[CoreSetting.upgradeLvFuel[CoreSetting.curCar]];
			}
			
			_upgradePriceText[j].SetNum(price);
			
		}
		
		//Control
		j++;
		if (CoreSetting.upgradeLvControl[CoreSetting.curCar] == CoreSetting.maxUpgrade)
		{
			_upgradeBtnMax[j].SetActive(true);
			_upgradeBtn[j].SetActive(false);
			_upgradeBtnGem[j].SetActive(false);
			_upgradePriceText[j].gameObject.SetActive(false);
		}
		else
		{
			if (CoreSetting.upgradeLvControl[CoreSetting.curCar] < 8)
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(true);
				_upgradeBtnGem[j].SetActive(false);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceCoin[CoreSetting.upgradeLvControl[CoreSetting.curCar]];
			}
			else
			{
				_upgradeBtnMax[j].SetActive(false);
				_upgradeBtn[j].SetActive(false);
				_upgradeBtnGem[j].SetActive(true);
				_upgradePriceText[j].gameObject.SetActive(true);
				price = carUpgradePrices[CoreSetting.curCar].priceGem[CoreSetting.upgradeLvControl[CoreSetting.curCar]];
			}
			
			_upgradePriceText[j].SetNum(price);
		}
		
		// Level counters and the current and next-level stat texts are refreshed even when every
		// stat is at maximum.
		_accelLv.SetNum( CoreSetting.upgradeLvPow[CoreSetting.curCar] );
		_speedLv.SetNum( CoreSetting.upgradeLvSpeed[CoreSetting.curCar] );
		_fuelLv.SetNum( CoreSetting.upgradeLvFuel[CoreSetting.curCar] );
		_ctrlLv.SetNum( CoreSetting.upgradeLvControl[CoreSetting.curCar] );
		
		_accel0Text.SetNum( (int)(CoreSetting.basePow[CoreSetting.curCar]*mulPow + CoreSetting.statGain[0]*CoreSetting.upgradeLvPow[CoreSetting.curCar]*mulPow) );
		_accel1Text.SetNum( (int)(CoreSetting.basePow[CoreSetting.curCar]*mulPow + CoreSetting.statGain[0]*(CoreSetting.upgradeLvPow[CoreSetting.curCar] + 1)*mulPow) );
		_speed0Text.SetNum( (int)(CoreSetting.baseSpeed[CoreSetting.curCar]*mulSpeed + CoreSetting.statGain[1]*CoreSetting.upgradeLvSpeed[CoreSetting.curCar]*mulSpeed) );
		_speed1Text.SetNum( (int)(CoreSetting.baseSpeed[CoreSetting.curCar]*mulSpeed + CoreSetting.statGain[1]*(CoreSetting.upgradeLvSpeed[CoreSetting.curCar] + 1)*mulSpeed) );
		_fuel0Text.SetNum( (int)(CoreSetting.baseFuel[CoreSetting.curCar]*mulFuel + CoreSetting.statGain[2]*CoreSetting.upgradeLvFuel[CoreSetting.curCar]*mulFuel) );
		_fuel1Text.SetNum( (int)(CoreSetting.baseFuel[CoreSetting.curCar]*mulFuel + CoreSetting.statGain[2]*(CoreSetting.upgradeLvFuel[CoreSetting.curCar] + 1)*mulFuel) );
		_ctrl0Text.SetNum( (int)(CoreSetting.baseControl[CoreSetting.curCar]*mulControl+ CoreSetting.statGain[3]*CoreSetting.upgradeLvControl[CoreSetting.curCar]*mulControl) );
		_ctrl1Text.SetNum( (int)(CoreSetting.baseControl[CoreSetting.curCar]*mulControl+ CoreSetting.statGain[3]*(CoreSetting.upgradeLvControl[CoreSetting.curCar] + 1)*mulControl) );
	}

	void HideUpgrade()
	{
		DeInit(0);
		sel3 = 0;
		// Returns to the tab recorded in sel0 before the panel opened.
		Init(sel0);
	}
	
	IEnumerator UpgradeCar(string type)
	{
		CwwLib.Cww.ShowLoader("Syncing...", "Upgrading car.");
		
		// The digest concatenates userId, the car id, the type string and secretKey in that order,
		// matching the fields posted below.
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CoreSetting.curCar + type + CwwLib.Cww.secretKey);
		
        WWWForm form = new WWWForm();
        form.AddField("userId", CwwLib.Cww.userId);
        form.AddField("carId", "" + CoreSetting.curCar);
        form.AddField("type", type);
		form.AddField("hash", hash);

        WWW post_url = new WWW(CwwLib.Cww.upgradecarurl, form);

        yield return post_url;
        // On a transport error only the loader is hidden. Levels stay as they were, but the
        // buttons and wallet are still refreshed below.
        if (post_url.error != null)
        {
        	CwwLib.Cww.HideLoader();
          	Debug.Log(post_url.error);
        }
        else 
        {
			CwwLib.Cww.HideLoader();
        	Debug.Log(post_url.text);
			
			// Reply fields: 1 is the car id, 2 to 5 are the power, speed, fuel and control levels,
			// and 6 is the status. The levels are written for the returned car id, not for curCar.
			string[] ss = post_url.text.Split("\t"[0]);
			int carId = System.Convert.ToInt32(ss[1]);
			CoreSetting.upgradeLvPow[carId] = System.Convert.ToInt32(ss[2]);
			CoreSetting.upgradeLvSpeed[carId] = System.Convert.ToInt32(ss[3]);
			CoreSetting.upgradeLvFuel[carId] = System.Convert.ToInt32(ss[4]);
			CoreSetting.upgradeLvControl[carId] = System.Convert.ToInt32(ss[5]);
			
			string[] sss = post_url.text.Split("\t"[0]);
			// Status "0" means the upgrade went through; any other value is reported as not enough
			// money.
			if (sss[6] == "0")
			{
				lucy.ShowLucy(1, 2f); //Upgrade done~
				
				//ACHIEVEMENT!!
				int sel = 21;
				CwwLib.Cww.acProgress[sel++]++;
				CwwLib.Cww.acProgress[sel++]++;
				CwwLib.Cww.acProgress[sel++]++;
				CwwLib.Cww.acProgress[sel++]++;
				CwwLib.Cww.acProgress[sel++]++;
			}
			else
			{
				lucy.ShowLucy("Too bad~ not enough money.", 2f); //not enough money~
			}
		}
		// Waits one frame before refreshing buttons from the new levels and starting the wallet
		// refresh.
		yield return 0;
		UpdateUpgradeBtn2();
		StartCoroutine(UpdateWallet());
    }
	
	public void InitCarList()
	{
	}
	
	public int GetCurrentCarId()
	{
		return 0;
	}

	IEnumerator BuyCar(int carId, string type) {
        Debug.Log("BUY");
		
        	CwwLib.Cww.ShowLoader("Syncing...", "Buying car.");
        	waiting = true;
		
		// The digest uses the raw type string, while the form field carries the URL-escaped type.
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + carId + type + CwwLib.Cww.secretKey);

        WWWForm form = new WWWForm();
        form.AddField("userId", CwwLib.Cww.userId);
        form.AddField("carId", carId);
        form.AddField("type", WWW.EscapeURL(type));
		form.AddField("hash", hash);

        WWW hs_get = new WWW(CwwLib.Cww.buycarurl, form);

        yield return hs_get;
        if (hs_get.error != null)
        {
          	Debug.Log(hs_get.error);
        	CwwLib.Cww.HideLoader();
        }
        else 
        {
			CwwLib.Cww.HideLoader();
        	Debug.Log(hs_get.text);

			// The reply is passed to DecryptUnlockedCar before its status field is read, and this
			// happens whatever the status is.
			CwwLib.Cww.DecryptUnlockedCar(hs_get.text);
			
			string[] ss = hs_get.text.Split("\t"[0]);
			// Field 1 of the reply is the purchase status; "0" means the car was bought.
			if (ss[1] == "0")
			{
				lucy.ShowLucy(2, 2f); //buy car done~
			}
			else
			{
				lucy.ShowLucy("Too bad~ not enough money :)", 2f); //not enough money~
			}
        }
		
        // Re-evaluates the price display so a newly unlocked car hides its price.
        UpdateCarPrice();
			
        // Waits for the wallet refresh to finish before clearing waiting.
        yield return StartCoroutine(UpdateWallet());
			
        waiting = false;
    }
	
	IEnumerator LoadAchievementData() {
		acLoaded = false;
		
		Log.Push(CwwLib.Cww.loadachievementurl);
		
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.secretKey);
		// The hash goes in the query string, appended with & to loadachievementurl, and the
		// request is a plain GET.
		string post_url = CwwLib.Cww.loadachievementurl + "&hash=" + hash;
		
        WWW hs_get = new WWW(post_url);
		
		
        yield return hs_get;
        if (hs_get.error != null)
        {
          	Debug.Log(hs_get.error);
			// On error it waits one second and starts a fresh copy of itself. There is no attempt
			// limit, and acLoaded stays false until one try succeeds.
			yield return new WaitForSeconds(1f);
			StartCoroutine(LoadAchievementData());
        }
        else 
        {
			CwwLib.Cww.DecryptAchievementData(hs_get.text);
			acLoaded = true;
		}
    }
}
