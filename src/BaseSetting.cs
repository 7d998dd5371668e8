/*
 * Holds game-wide state in static fields and stores it through PlayerPrefs and the PlayerPrefsX
 * array helpers. IfRunFirstTime is the entry point. On first launch it builds the tables with
 * InitDatabase, fills base stats with Populate, zeroes upgrade levels with FakeStat, then sets
 * default audio and graphics values and saves both groups. On later launches it builds the tables,
 * lets Load overwrite them with saved values, then runs LoadLocal and Populate. Currency and
 * upgrade methods change the static fields and call Save at once, so the arrays must be allocated
 * before they run.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// These are mutable static fields rather than constants, so any code can reassign a scene name at
/// run time.
/// </summary>
public static class CoreSceneManager{
	public static string LoadMenu		= "LoadMenu";
	public static string LoadPlay		= "LoadPlay";
	
	public static string SceneMenu		= "NewMenu";
	public static string ScenePlay		= "ProtoPlay";
}

public static class CoreSetting {

	public static bool acceptInput = true;

	public static int sceneSel = 0;

	public static int preStriker = 3;
	public static int preBumper = 1;
	public static bool preForceShield = true;

	public static bool startup = true;
	public static int validCar = 0;

	public static float slomo = 0;
	
	public static int gemToLose = 0;

	public static int    life = 0;
	public static int    coin = 0;
	public static int    gem  = 0;

	public static int[] itemToLose = new int[6];

	public static int[] Resolution = new int[2];

	/// <summary>
	/// Stores width at index 0 and height at index 1, as they are at the first call, before any
	/// graphics level has lowered them.
	/// </summary>
	public static void CatchNativeResolution(){
		// A width above zero means the values were already captured, so later calls keep the first
		// ones.
		if(Resolution[0] > 0) return;
		Resolution[0] = Screen.width;
		Resolution[1] = Screen.height;
	}

	/// <summary>
	/// Sizes every per-car array. InitDatabase assigns _carClass indices 0 to 15, so a value below
	/// 16 makes it throw an index exception.
	/// </summary>
	public static int _carNo = 16;
	public static int curCar;
	public static int[] item = new int[6];

	/// <summary>
	/// Stays null until InitDatabase allocates it or Load replaces it.
	/// </summary>
	public static bool[] _carUnlock;
	public static int[] _carClass;

	public static int[] basePow;
	public static int[] baseSpeed;
	public static int[] baseFuel;
	public static int[] baseControl;

	public static int maxUpgrade;
	public static int[] upgradeLvPow;
	public static int[] upgradeLvSpeed;
	public static int[] upgradeLvFuel;
	public static int[] upgradeLvControl;
	public static int[] statGain;

	/// <summary>
	/// Each table gets maxUpgrade + 1 = 11 slots in InitDatabase. Only indices 0 to 9 are assigned,
	/// so index 10 stays 0.
	/// </summary>
	public static int[] priceSS;
	public static int[] priceS;
	public static int[] priceA;
	public static int[] priceB;

	public static int[] itemLv = new int[4];
	public static int[] itemUpgrade;

	public static int[] itemUpgPrice = new int[10];

	public static int voiceLang;

	public static float volVoice;
	public static float volSfx;
	public static float volMusic;

	public static int graphicsLv;

	/// <summary>
	/// Writes zero under three keys only. The static fields keep their values, so a later Save
	/// writes the old life, coin and gem back over these zeros.
	/// </summary>
	public static void Reset () {
		PlayerPrefs.SetInt("wheel",0);
		PlayerPrefs.SetInt("coin", 0);
		PlayerPrefs.SetInt("gem", 	0);

	}

	/// <summary>
	/// Does not call PlayerPrefs.Save itself. IfRunFirstTime follows it with Save, which flushes.
	/// </summary>
	public static void SaveLocal(){
		PlayerPrefs.SetInt("voiceLang",voiceLang);

		PlayerPrefs.SetFloat("volVoice",volVoice);
		PlayerPrefs.SetFloat("volSfx",	volSfx);
		PlayerPrefs.SetFloat("volMusic",volMusic);

		PlayerPrefs.SetInt("graphicsLv",graphicsLv);
	}

	/// <summary>
	/// Keys never written read back as 0 or 0f, because PlayerPrefs returns those defaults.
	/// </summary>
	public static void LoadLocal(){
		voiceLang = 	PlayerPrefs.GetInt("voiceLang");

		volVoice = PlayerPrefs.GetFloat("volVoice");
		volSfx = PlayerPrefs.GetFloat("volSfx");
		volMusic = PlayerPrefs.GetFloat("volMusic");

		graphicsLv = PlayerPrefs.GetInt("graphicsLv");
	}

	/// <summary>
	/// Replaces whole arrays with the ones read back, so their lengths follow what was saved rather
	/// than _carNo. life is read from the "wheel" key, which is where Save writes it.
	/// </summary>
	public static void Load(){
		curCar = PlayerPrefs.GetInt("curCar");
		_carUnlock = PlayerPrefsX.GetBoolArray("_carUnlock");

		life = PlayerPrefs.GetInt("wheel");
		coin = PlayerPrefs.GetInt("coin");
		gem = PlayerPrefs.GetInt("gem");

		item = PlayerPrefsX.GetIntArray("item");
		itemLv = PlayerPrefsX.GetIntArray("itemLv");
		itemUpgPrice = PlayerPrefsX.GetIntArray("itemUpgPrice");

		upgradeLvPow = PlayerPrefsX.GetIntArray("upgradeLvPow");
		upgradeLvSpeed = PlayerPrefsX.GetIntArray("upgradeLvSpeed");
		upgradeLvFuel = PlayerPrefsX.GetIntArray("upgradeLvFuel");
		upgradeLvControl = PlayerPrefsX.GetIntArray("upgradeLvControl");
		for(int i=0;i<4;i++){
		}
	}

	/// <summary>
	/// Writes the same keys Load reads, then calls PlayerPrefs.Save to flush them to disk.
	/// </summary>
	public static void Save(){
		PlayerPrefs.SetInt("curCar",curCar);
		PlayerPrefsX.SetBoolArray("_carUnlock",_carUnlock);

		PlayerPrefs.SetInt("wheel",life);
		PlayerPrefs.SetInt("coin",coin);
		PlayerPrefs.SetInt("gem",gem);

		PlayerPrefsX.SetIntArray("item",item);
		PlayerPrefsX.SetIntArray("itemLv",itemLv);
		PlayerPrefsX.SetIntArray("itemUpgPrice",itemUpgPrice);

		PlayerPrefsX.SetIntArray("upgradeLvPow",upgradeLvPow);
		PlayerPrefsX.SetIntArray("upgradeLvSpeed",upgradeLvSpeed);
		PlayerPrefsX.SetIntArray("upgradeLvFuel",upgradeLvFuel);
		PlayerPrefsX.SetIntArray("upgradeLvControl",upgradeLvControl);
							
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A short balance returns false and changes nothing. Spending the whole balance is allowed:
	/// coin 500 with amt 500 leaves 0 and returns true. A negative amt passes the check and raises
	/// the balance.
	/// </summary>
	public static bool UseCoin(int amt){
		if(coin < amt) return false;
		else{
			coin = coin - amt;
			Save();
			return true;
		}
	}
	/// <summary>
	/// Follows the same rule as UseCoin, applied to gem.
	/// </summary>
	public static bool UseGem(int amt){
		if(gem < amt) return false;
		else{
			gem = gem - amt;
			Save();
			return true;
		}
	}

	/// <summary>
	/// Load runs first and pulls every stored value back into the fields, so unsaved changes to
	/// other fields are dropped before the add and the save.
	/// </summary>
	public static bool AddCoin(int amt){
		Load();
		coin = coin+amt;
		Save();
		return true;
	}
	/// <summary>
	/// Uses the same Load, add, Save sequence as AddCoin.
	/// </summary>
	public static bool AddGem(int amt){
		Load();
		gem = gem+amt;
		Save();
		return true;
	}
	/// <summary>
	/// An amt of zero or less returns false without touching storage. type indexes item, which
	/// Populate sizes to 6.
	/// </summary>
	public static bool AddItem(int type, int amt=1){
		if(amt>0){
			Load();
			item[type] += amt;
			Save();
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Only sets the flag: it neither charges a price nor saves. The unlock persists at the next
	/// Save.
	/// </summary>
	public static bool BuyCar(int car){
		_carUnlock[car] = true;
		return true;
	}

	/// <summary>
	/// A stat string that matches no case changes nothing but still logs, saves and returns true.
	/// Levels have no upper bound here, because maxUpgrade is not checked.
	/// </summary>
	public static bool UpgradeStat(string stat){
		switch(stat){
			case "pow":
				upgradeLvPow[curCar]++;
				break;
			case "speed":
				upgradeLvSpeed[curCar]++;
				break;
			case "fuel":
				upgradeLvFuel[curCar]++;
				break;
			case "control":
				upgradeLvControl[curCar]++;
				break;
		}
		Debug.Log("Upgraded Stat : "+stat);
		Save();
		return true;
	}


	/// <summary>
	/// Stops at 10: level 9 becomes 10, and level 10 stays 10 but still saves and returns true.
	/// </summary>
	public static bool UpgradeItem(int i){
		if(itemLv[i] < 10) itemLv[i] ++;
		
		Debug.Log("Upgraded Item Lv : "+itemLv[i]);		
		Save();
		return true;
	}

	/// <summary>
	/// Resets item to six zeros, then sets base stats for cars 0 to 10, leaving 11 to 15 at 0, and
	/// saves. IfRunFirstTime also calls it after Load, so the saved item counts are replaced with
	/// zeros there too.
	/// </summary>
	public static void Populate(){
		item = new int[6];

		basePow = new int[_carNo];
		baseSpeed = new int[_carNo];
		baseFuel = new int[_carNo];
		baseControl = new int[_carNo];

		int n = 0;

		n = 0;
		basePow[n] 		= 	5;
		baseSpeed[n] 	= 	120;
		baseFuel[n] 	= 	12;
		baseControl[n]  = 	7;

		n = 1;
		basePow[n] 		= 	7;
		baseSpeed[n] 	= 	110;
		baseFuel[n] 	= 	14;
		baseControl[n]  = 	5;

		n = 2;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	120;
		baseFuel[n] 	= 	12;
		baseControl[n]  = 	6;
		
		n = 3;
		basePow[n] 		= 	5;
		baseSpeed[n] 	= 	140;
		baseFuel[n] 	= 	11;
		baseControl[n]  = 	5;

		n = 4;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 5;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 6;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 7;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 8;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 9;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		n = 10;
		basePow[n] 		= 	10;
		baseSpeed[n] 	= 	160;
		baseFuel[n] 	= 	15;
		baseControl[n]  = 	8;

		Save();
	}

	public static void FakeStat(){
		int n = 0;
		// Needs each upgrade array to hold at least _carNo entries, as InitDatabase allocates
		// them.
		for(int i=0;i<_carNo;i++){
			n = i;
			upgradeLvPow[n] = 0;
			upgradeLvSpeed[n] = 0;
			upgradeLvFuel[n] = 0;
			upgradeLvControl[n] = 0;
		}

		Save();
	}

	/// <summary>
	/// On later launches, Load runs after this and replaces coin, gem, unlocks, item levels, item
	/// prices and upgrade levels. The price tables, _carClass, statGain and maxUpgrade come only
	/// from here.
	/// </summary>
	public static void InitDatabase(){
		coin = 9999999;
		gem = 999;

		for(int i=0;i<4;i++){
			// A fresh array of zeros becomes ones. Values also clamp into range: 0 becomes 1 and
			// 12 becomes 10.
			itemLv[i] = Mathf.Clamp(itemLv[i],1,10);
		}

		maxUpgrade 	= 	10;

		priceSS	= new int[maxUpgrade+1];
		priceS 	= new int[maxUpgrade+1];
		priceA 	= new int[maxUpgrade+1];
		priceB 	= new int[maxUpgrade+1];

		priceSS[0]  = 2000;		priceSS[1]  =  3000;			priceSS[2]  =  6000;			priceSS[3]  =  12000;
		priceSS[4]  = 24000;	priceSS[5]  =  50000;			priceSS[6]  =  100000;			priceSS[7]  =  150000;	
		priceSS[8]  = 100;		priceSS[9]  =  150;

		priceS[0]  =  1000;		priceS[1]  =  1500;				priceS[2]  =  3000;				priceS[3]  =  6000;
		priceS[4]  =  12000;	priceS[5]  =  25000;			priceS[6]  =  50000;			priceS[7]  =  80000;
		priceS[8]  =  50;		priceS[9]  =  100;

		priceA[0]  =   700;		priceA[1]  =   1000;			priceA[2]  =   2000;			priceA[3]  =   4000;
		priceA[4]  =  8000;		priceA[5]  =  20000;			priceA[6]  =  40000;			priceA[7]  =  70000;
		priceA[8]  =  25;		priceA[9]  =  50;

		priceB[0]  =   500;		priceB[1]  =   700;				priceB[2]  =  1400;				priceB[3]  =  3000;
		priceB[4]  =  6000;		priceB[5]  = 15000;				priceB[6]  = 30000;				priceB[7]  = 60000;
		priceB[8]  =  10;		priceB[9]  =  20;

		itemUpgPrice[0] =    0;
		itemUpgPrice[1] = 1500;
		itemUpgPrice[2] = 3000;
		itemUpgPrice[3] = 6000;
		itemUpgPrice[4] = 12000;
		itemUpgPrice[5] = 25000;
		itemUpgPrice[6] = 50000;
		itemUpgPrice[7] = 80000;
		itemUpgPrice[8] = 100;
		itemUpgPrice[9] = 120;

		_carClass = new int[_carNo];
		_carUnlock = new bool[_carNo];
		upgradeLvPow	= new int[_carNo];
		upgradeLvSpeed = new int[_carNo];
		upgradeLvFuel = new int[_carNo];
		upgradeLvControl = new int[_carNo];
		statGain = new int[4];

		// Car 0 is the only one unlocked at the start.
		_carUnlock[0] = true;

		statGain[0] = 1;
		statGain[1] = 4;
		statGain[2] = 1;
		statGain[3] = 1;

		_carClass[0] = 0;
		_carClass[1] = 0;
		_carClass[2] = 0;
		_carClass[3] = 0;
		_carClass[4] = 1;
		_carClass[5] = 1;
		_carClass[6] = 1;
		_carClass[7] = 1;
		_carClass[8] = 2;
		_carClass[9] = 1;
		_carClass[10] = 1;
		_carClass[11] = 3;
		_carClass[12] = 3;
		_carClass[13] = 3;
		_carClass[14] = 3;
		_carClass[15] = 3;
	}

	/// <summary>
	/// Mirrors the "firstTime" key, where a nonzero value means the first-launch setup has run.
	/// </summary>
	static int firstTime;

	public static void IfRunFirstTime(){
		if(PlayerPrefs.GetInt("firstTime") == 0 ){
			
			//1. IS THIS THE FRIST TIME?
			firstTime = 1;
			// Setting the key before setup lets the Save inside Populate flush it together with
			// the new data.
			PlayerPrefs.SetInt("firstTime",firstTime);

			//2 INIT PROPERTIES AND SAVE TO LOCAL
			InitDatabase();	Populate(); FakeStat();

			//3 INIT LOCAL DATA AND SAVE TO LOCAL
			volVoice = 0.5f;
			volSfx	= 0.5f;
			volMusic = 0.5f;
			graphicsLv = 3;
			voiceLang = 0;

			SaveLocal(); Save();

		}else{
			//2. LOAD PROPERTIES SAVING FROM PREVIOUS SITTING
			InitDatabase();	Load();
			
			//3. LOAD SETTING
			LoadLocal(); Populate();
		}
	}

	/// <summary>
	/// Call this before IfRunFirstTime. That method sets the key to 1 on first launch, so a later
	/// call returns false.
	/// </summary>
	public static bool IsRunFirstTime(){
		firstTime = PlayerPrefs.GetInt("firstTime");
		if(firstTime == 0){
			return true;
		}else{
			return false;
		}
	}
}
