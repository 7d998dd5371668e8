/*
 * Drives an endless-road run: Start initializes the scene's modules, joins all road zones into one
 * block list, fills the fuel tank from the player's car, and starts the Intro coroutine plus five
 * spawner coroutines. Intro hands off to Play through ChangeState, and Play scrolls the road and
 * refreshes _speed each frame. Spawners and scoring advance by _speed or mapSpeed times frame
 * time, so distance rather than time paces them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CwwGame : MonoBehaviour {

	public LogGuy Log;
	
	public float _blockSize = 100f;
	public float _visibleMargin = -60;
	
	
	
	
	/// <summary>
	/// Each name must match an IEnumerator method here, since ChangeState starts the coroutine
	/// named by state.ToString().
	/// </summary>
	enum State {
		Intro,
		Play
	}
	
	State state;
	
	
	public CwwModuleBreakFriend _friend;
	public CwwRoadBlock _blocks;
	public CwwPool _pool;
	public CwwScreenFxController _fxCtrlr;
	public CwwPlayUIController _uiCtrl;
	public CwwPlayData _data;
	public CwwComboNum _comboNum;
	public CwwModuleEn3Ctrl _en3Ctrl;
	public CwwModuleFx _fx;
	public CwwSkillIcon _skillIcon;
	public CwwVoicePool _voicePool;
	public CwwSfxPool _sfxPool;		
	public CwwComboSystem _comboSys;
	public CwwRedFlash _redFlash;
	public CwwCount321Go _count321go;
	int _en3sel0 = -1;
	int _en3sel1 = -1;

	CwwModule[] Module;
	int tmpI;

	void Awake() {
		Handheld.ClearShaderCache();		
	}

	void Start () {		
		Module = GameObject.Find("[Module]").GetComponents<CwwModule>();
		foreach(CwwModule mod in Module){
			mod.Init();
		}

		_friend = GameObject.Find("[Module]").GetComponent<CwwModuleBreakFriend>();
		_en3Ctrl = GameObject.Find("[Module]").GetComponent<CwwModuleEn3Ctrl>();
		_fx = GameObject.Find("[Module]").GetComponent<CwwModuleFx>();

		_redFlash = GameObject.Find("redFlash").GetComponent<CwwRedFlash>();
		_player = GameObject.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>();
		
		_blockList = new List<Transform>();
		_blockLimit = 10;
		_blockCount = 0;

		_blockSize = 100f;

		_speed = 0;
		
		_maxSpeed = 2500;

		// StartCoroutine runs Intro up to its first yield at once, so Intro's first MoveBlocks
		// needs the block list built here, and it uses the _mulMap value from before _mulMap is
		// set to 1 below.
		GenerateFirstZone();
		
		
		state = State.Intro;
		ChangeState();
		
		_mulMap = 1f;
		_mulEn = 0.5f;
		_mulIt = 0.5f;


		_data.Init();
		// A full tank is four times the car's mileage; this needs _player fetched above and _data
		// initialized first.
		_maxMileage = _player._car._mileage * 4;
		_data._fuel = _maxMileage;



		_fever = 1;
		_currentZone = 0;
		_clTrophy = 0;
		_gameState = 0;
		
		
		// The four endless spawners idle while isDone is set; the friend spawner ignores it and
		// ends after its last friend.
		StartCoroutine("StartItemSpawner");
		StartCoroutine("StartGoldSpawner");
		StartCoroutine("StartTurboSpawner");
		StartCoroutine("StartFriendSpawner");
		StartCoroutine("StartEnemySpawner");
		
	}
	
	float t;
	float ct;
	void Update () {
		
		t = 1f / Time.deltaTime;
		ct += Time.deltaTime;
		
		
		
		
		CalculateScore();
		
		
		_gameTime += Time.deltaTime;
		// The cast applies before dividing, so this is integer division: 250.7 s gives 250 / 100 =
		// 2.
		_gameState = (int)_gameTime / 100;
		
	}
	
	
	
	float _gameTime;

	bool isDone = false;
	public void StopSpawner(){
		isDone = true;
	}
	
	public void ResumeSpawner(){
		isDone = false;
	}
	
	
	
	/// <summary>
	/// t starts at 0 and only falls, so Play begins on the first frame with no level loading; speed
	/// 10 scrolls the road until then.
	/// </summary>
	IEnumerator Intro(){
		float t = 0;
		
		_speed = 10f;
		while(state == State.Intro){
			
			t -= Time.deltaTime;
			MoveBlocks();
			
			if(t < 0 && !Application.isLoadingLevel){
				state = State.Play;
			}
			yield return 0;
		}				
		ChangeState();
	}
	
	
	IEnumerator Play(){
		
		while(state == State.Play){
			if(!Application.isLoadingLevel){
				MoveBlocks();
				ApplySpeed();				
			}						
			yield return 0;
		}
		ChangeState();
				
	}


	/// <summary>
	/// One Turbo per 1000 units at a random spawner from 0 to 4; subtracting d1 keeps the
	/// overshoot, so the spacing averages 1000.
	/// </summary>
	IEnumerator StartTurboSpawner(){
		float d0 = 0;
		float d1 = 1000;
		int rand = 0;

		while(true){
			if(!isDone){
				d0 += _speed * Time.deltaTime;
				if(d0 > d1){
					d0 -= d1;
					rand = Random.Range(0,5);
					_pool.Create("Turbo",_spawner[rand].transform.position);
				}
			}

			yield return 0;
		}
	}
	
	/// <summary>
	/// Starting at 2000 puts the first box 1000 units in. The lane is drawn once, before the loop,
	/// so every box uses the same spawner.
	/// </summary>
	IEnumerator StartItemSpawner(){
		float itemBoxD = 2000f;
		float itemBoxT = 3000;
				
		int rand = Random.Range(0,5);
		while(true){
			if(!isDone){
				itemBoxD += _speed * Time.deltaTime;
				
				if(_player.titanTime <= 0f && _player._strikerTime <= 0f){
					if(itemBoxD > itemBoxT){
						itemBoxD -= itemBoxT;
						_pool.Create("ItemBox",_spawner[rand].transform.position + Vector3.up * 2);						
					}
				}
			}

			yield return 0;
		}
	}

	IEnumerator StartGoldSpawner(){
		float goldD = 0f;
		float goldT = 1000;
		
		float coinWait = 200;
		float coinTime = 0;
		int coinCount = 0;
		int coinN = 5;
		
		while(true){
			if(!isDone){
				goldD += _speed * Time.deltaTime;
				if(goldD > goldT){
					goldD = 0;
					_pool.Create("ItemGold",_spawner[Random.Range(0,5)].transform.position);
				}
				
				coinTime += _speed * Time.deltaTime;
				if(coinTime > coinWait){
					coinTime = 0;
					coinCount = 0;
					// Every 200 units, five coins in one lane at z offsets 0, 3, 6, 9 and 12.
					int lane = Random.Range(0,5);
					while(coinCount < coinN){
						_pool.Create("ItemCoin",_spawner[lane].transform.position + Vector3.forward * 3 * coinCount);
						coinCount++;
					}			
				}
			}

			yield return 0;
		}		
	}

	IEnumerator StartEnemySpawner(){
		float distance = 0;
		float treshold = 100;
		
		while(true){
			if(!isDone){
				distance += _speed * Time.deltaTime;
				
				// Over 2.5 s of striker time, distance accrues 21 times as fast, and the inner
				// loop can spawn several enemies in one frame: 1050 units gives ten and leaves 50.
				if(_player._strikerTime > 2.5f){
					distance += 20f * _speed * Time.deltaTime;
				}
				
				while(distance > treshold){
					distance -= treshold;
					distance = distance > 0 ? distance : 0;
					_pool.Create("Enemy0",_spawner[Random.Range(0,5)].transform.position);
				}
			}

			yield return 0;
		}
	}


	IEnumerator StartFriendSpawner(){

		// After 3.6 s, an EnemyF spawns each time the running distance passes the next friend's
		// distance in list order, at most one per frame; isDone is not checked.
		yield return new WaitForSeconds(3.6f);
		int[] mark = new int[CwwDatabank.friend.Count];
		for(int i = 0; i < CwwDatabank.friend.Count; i++){
			mark[i] = CwwDatabank.friend[i].distance;
		}

		Log.Push("Friend Count : " + CwwDatabank.friend.Count);

		string[] s = CwwDatabank.tmpTxt.Split('\n');
		for(int i = 0; i < s.Length; i++){
			Log.Push(s[i]);
		}

		for(int i = 0; i < CwwDatabank.friend.Count; i++){
			Log.Push(CwwDatabank.friend[i].id + " " + CwwDatabank.friend[i].name + " " + CwwDatabank.friend[i].score
			         + " " + CwwDatabank.friend[i].distance); 
		}

		int ct = 0;
		float distance = 0;
		while(ct < CwwDatabank.friend.Count){
			distance += _speed * Time.deltaTime;
			if(distance > mark[ct]){
				_pool.Create("EnemyF",_spawner[Random.Range(0,5)].transform.position);
				ct++;
			}

			yield return 0;
		}
	} 
	
	void OnGUI(){
	}
	
	IEnumerator AchievementCounter(){
		float distance100 = CwwLib.Cww.acProgress[0];		
		
		int ct = 0;
		while(true){
			
			coinC = _data._coin;
			
			CwwLib.Cww.acProgress[0] = (int)(distance100 + _data._distance);	
			if(distance100 > CwwLib.Cww.acProgress[0]){
				CwwLib.Cww.acProgress[0] = CwwLib.Cww.acThreshold[0];
			}			

			
			ct = 1;
			while(ct <= 5){
				CwwLib.Cww.acProgress[ct++] = coinC;
			}
			while(ct <= 10){
				CwwLib.Cww.acProgress[ct++] = jumpC;
			}
			while(ct <= 15){
				CwwLib.Cww.acProgress[ct++] = itemC;	
			}
			
			yield return 0;
		}
	}
	
	public int coinC = 0;
	public int jumpC = 0;
	public int itemC = 0;
	
	
	/// <summary>
	/// Slot 0 adds the run distance to its stored value, capped at its threshold; slots 1 to 5, 6
	/// to 10 and 11 to 15 keep the larger of their stored value and coinC, jumpC or itemC, so the
	/// arrays need 16 entries.
	/// </summary>
	public void RefreshAchievement(){
		float distance100 = CwwLib.Cww.acProgress[0];		
		
		int ct = 0;

		coinC = _data._coin;
		
		coinC = _data._coin;
		
		CwwLib.Cww.acProgress[0] = (int)(distance100 + _data._distance);	
		if(CwwLib.Cww.acProgress[0] > CwwLib.Cww.acThreshold[0]){
			CwwLib.Cww.acProgress[0] = CwwLib.Cww.acThreshold[0];
		}			
		
		
		ct = 1;
		while(ct <= 5){
			CwwLib.Cww.acProgress[ct] = Mathf.Max(CwwLib.Cww.acProgress[ct],coinC);
			ct++;
		}
		while(ct <= 10){
			CwwLib.Cww.acProgress[ct] = Mathf.Max(CwwLib.Cww.acProgress[ct],jumpC);
			ct++;
		}
		while(ct <= 15){
			CwwLib.Cww.acProgress[ct] = Mathf.Max(CwwLib.Cww.acProgress[ct],itemC);
			ct++;
		}

	}


	float acUnlockTime;
	/// <summary>
	/// While the banner is up this only resets its 1 s timer, extending the display; otherwise it
	/// starts the acIn and acOut sequence.
	/// </summary>
	public void AcUnlock(){
		if(acUnlockTime > 0){
			acUnlockTime = 1;
		}else {
			acUnlockTime = 1;
			
			StartCoroutine(PlayAcAnimSequence());
		}
	}

	public void CheckAchievementUnlock(){
		bool temp = false;
		for (int i = 0; i < CwwLib.Cww.acProgress.Length; i++)
		{
			if (CwwLib.Cww.acProgress[i] >= CwwLib.Cww.acThreshold[i])
			{
				temp = true;
			}
		}
		if (temp){
			AcUnlock();
		}
	}

	IEnumerator PlayAcAnimSequence(){
		achievementAnimation.Play("acIn");
		
		while(acUnlockTime > 0){
			acUnlockTime -= Time.deltaTime;
			yield return 0;
		}
		
		
		
		achievementAnimation.Stop();
		achievementAnimation.Play("acOut");
	}


	public Animation achievementAnimation;

	float mapSpeed;
	public void UpdateAchievement(){
		StartCoroutine(CwwLib.Cww.UpdateAchievement());
	}
	
	/// <summary>
	/// The same frame distance goes to _distance and to the encrypted copy, which is decrypted,
	/// parsed, added to and re-encrypted every frame. _clDistance100k rises at most once a frame:
	/// _distance 250 with a count of 2 makes it 3.
	/// </summary>
	void CalculateScore(){
		
		//usual distance
		_data._distance += mapSpeed * Time.deltaTime;
		
		
		//secure distance
		_data._secureDistance = CwwCrypto.Encrypt(System.Convert.ToString(System.Convert.ToDouble(CwwCrypto.Decrypt( _data._secureDistance))
		                                       + mapSpeed * Time.deltaTime));
		
		
		
		if(_data._distance > 100f * _clDistance100k){
			_clDistance100k++;
		}
	}


		
	/// <summary>
	/// The sum uses the values stored on the previous call before refreshing them, so _speed trails
	/// the player by one frame; it is capped at _maxSpeed, 2500 from Start.
	/// </summary>
	void ApplySpeed(){
		_speed = _normalSpeed + _turboSpeed;
		_normalSpeed = _player._normalSpeed;
		_turboSpeed = _player._turboSpeed;
		
		_speed = _speed > _maxSpeed ? _maxSpeed : _speed;
	}
	
	
	
	/// <summary>
	/// Places four blocks from _blockCt, wrapping modulo _blockCount: the lead moves toward
	/// negative z with x and y reset to 0, and each next block sits _blockSize ahead. When the lead
	/// passes _visibleMargin it is hidden and _blockCt advances, which also extends the loop, so
	/// the next block leads that same frame: a lead at -61 is hidden and the block at 39 takes
	/// over.
	/// </summary>
	void MoveBlocks(){
		
		
		mapSpeed = _speed * _mulMap;
		
		for(int i = _blockCt;i < _blockCt + 4;i++){
			tmpI = i % _blockCount;
			
			if(!_blockList[tmpI].gameObject.activeSelf){
				_blockList[tmpI].gameObject.SetActive(true);
			}
			
			
			if(i == _blockCt){
				if(_blockList[tmpI].position.z <  _visibleMargin){
					_blockList[tmpI].gameObject.SetActive(false);			
					_blockCt++;
				}
				
				_blockList[tmpI].position = new Vector3(0,0, _blockList[tmpI].position.z);
				_blockList[tmpI].position += Vector3.back * mapSpeed * Time.deltaTime;
			}else {
				_blockList[tmpI].position = _blockList[(i - 1) % _blockCount].position + Vector3.forward * _blockSize;
			}
		}
	}
	
	public CwwGame(){
		
	}
	
	/// <summary>
	/// Joins the zone arrays in zone order into one ring; CwwRoadBlock must have filled them, and
	/// an empty list would make MoveBlocks divide by zero.
	/// </summary>
	void GenerateFirstZone(){
		_blockList.AddRange(_blocks._zone1Town);
		_blockList.AddRange(_blocks._zone2Tunnel);
		_blockList.AddRange(_blocks._zone3Dessert);
		_blockList.AddRange(_blocks._zone4Snow);
		_blockList.AddRange(_blocks._zone5Tomb);
		_blockList.AddRange(_blocks._zone6Terminal);
		_blockList.AddRange(_blocks._zone7Fever);
		
		_blockCount = _blockList.Count;
		_blockCt = 0;
	}
	
	void ChangeState(){
		StartCoroutine(state.ToString());
	}
	
	public string GetState(){
		return state.ToString();
	}
	
	
	public void Refuel(){
		
		_fxCtrlr.PlayFx("FxRefuel");
		
		// Adds 12 plus an eighth of the car's mileage, then clamps to a full tank: mileage 400
		// gives a 1600 tank and 12 + 50 = 62 fuel.
		_data._fuel += 12 + _maxMileage / 4 / 8;
		
		_data._fuel = Mathf.Clamp(_data._fuel,0,_maxMileage);
	}
	
	
	
	
		
	public GameObject[] _spawner; 
	public GameObject[] _enemy;
	public CwwPlrCtrl _player;
	
	public float _mulMap;
	public float _mulEn;
	public float _mulIt;
	
	
	public int _gameState;
	
	public float _maxMileage;

	public int _fever;
	
	public int _clDistance100k;
	
	public float[] _zoneLength;
	
	public int _currentZone;
	
	
	public int _clTrophy;
	
	
	public bool _isPause;
	
	
	public float _speed;
	public float _normalSpeed;
	public float _turboSpeed;
	public float _maxSpeed;
	
	public int _blockLimit;
	public int _blockCount;
	public int _blockCt;
	
	public GameObject[] _block;
	GameObject _lastBlock;
	
	public List<Transform> _blockList;
	
	int _i;
	
	public bool[] ac;

}
