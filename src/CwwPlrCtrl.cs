/*
 * Drives the player's vehicle in a touch-controlled race. It spawns the chosen car, spends
 * pre-race items, steers and moves the rig, and runs a coroutine state machine. ChangeState starts
 * the coroutine whose name matches the current State value. Each state coroutine loops while state
 * still equals its own value and then calls ChangeState, so any code that assigns state (Update,
 * SetState, BotCatch, BotTime) causes a switch on that coroutine's next frame. Power-ups run as
 * parallel coroutines that share _strikerTime, _invincible, _isHiding and the speed fields, which
 * Update decays each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CwwPlrCtrl : UniCache
{
	public class TouchInfo
	{
		public Vector2 touchPosition;

		public bool swipeComplete;

		public float timeSwipeStarted;
	}

	private enum InputState
	{
		TouchUp,
		TouchDown
	}

	private enum State
	{
		Intro,
		Normal,
		Jump,
		Striker,
		Hiding,
		Invisible,
		TitanJump,
		Turbo,
		Bumper,
		Dying,
		Dead,
		Fever,
		TransIntoBot,
		TransIntoCar
	}

	/// <summary>
	/// Seconds added per item level to the Striker, Magnet and NewInvi durations; e.g. item level 4
	/// adds 1 second.
	/// </summary>
	private float timeGain = 0.25f;

	private bool alive = true;

	/// <summary>
	/// Half-width of the steering range: SteerHandler maps the full screen width onto
	/// -touchAdj..+touchAdj, and UpdatePos then clamps the result to -4..4.
	/// </summary>
	private float touchAdj = 5f;

	/// <summary>
	/// Multiplier on the car's control stat for sideways speed while the steering target lies
	/// outside the dead zone.
	/// </summary>
	private float speedMul = 1.66f;

	/// <summary>
	/// Dead-zone half-width around the car joint's x; inside it the rig eases toward the target
	/// instead of moving at constant speed.
	/// </summary>
	private float off = 1f;

	public bool _debugMode;

	public float _carPosDebug;

	public GameObject _hidableUI;

	public Button _btPause;

	public Button _btTurbo;

	public Button _btForce;

	public Button _btBuffalo;

	public CwwGame _game;

	public CwwScreenFxController _fxController;

	public VelvelinCar _car;

	public GameObject _headDir;

	public GameObject _looker;

	public DynamicParent _jointPos;

	public CwwLooker _lookerScript;

	public CwwSkillIcon _skillIcon;

	public GameObject[] _cars;

	public CwwStrikerFXCtrl _fxStriker;

	public GameObject _fxMagnet;

	public GameObject _fxInvisible;

	public GameObject _fxForceShield;

	public bool _isBot;

	/// <summary>
	/// Current state; its name must match a coroutine in this class, because ChangeState starts the
	/// coroutine by state.ToString().
	/// </summary>
	private State state;

	public TouchInfo[] _touchInfo;

	/// <summary>
	/// Steering target x set from touches; clamped to -4..4 on each UpdatePos.
	/// </summary>
	public float _carPos;

	public float _speed;

	public float _normalSpeed;

	public float _turboSpeed;

	public float _ctrlSpeed;

	public Vector3 _bounceAmt;

	public float _rotationY;

	public float _turnSpeed;

	/// <summary>
	/// Seconds of hit animation left; set by Hit and counted down in Update.
	/// </summary>
	public float _hitTime;

	public bool _magnetOn;

	public bool _isHiding;

	/// <summary>
	/// Seconds of striker or turbo boost left. Update counts it down, and while it is positive
	/// LookAhead is skipped and Update's turbo decay is paused.
	/// </summary>
	public float _strikerTime;

	/// <summary>
	/// Seconds of invincibility left; raised only through UpdateInvinvible and counted down in
	/// Update.
	/// </summary>
	public float _invincible;

	/// <summary>
	/// Either 0 or 1, set by BumperOn; a nonzero value blocks LookAhead.
	/// </summary>
	public int _bumperCount;

	/// <summary>
	/// Hits left on the buffalo shield; while above zero, BumperOn does nothing and the Buffalo
	/// coroutine keeps its effect visible.
	/// </summary>
	public int _buffaloCount;

	/// <summary>
	/// Original material arrays for each entry of _car._mesh, captured in Start so NewInvi can put
	/// them back.
	/// </summary>
	public List<Material[]> materials;

	public bool isIntro;

	private float tmp;

	private Touch touch;

	/// <summary>
	/// Upward-swipe accumulator in 0..1, fed by JumpHandler and decayed by 1 per second in Update;
	/// above 0.2 it triggers a jump.
	/// </summary>
	public float swipeUp;

	/// <summary>
	/// Seconds of titan mode left; SetState sets it to 10, and Invisible and TitanJump count it
	/// down.
	/// </summary>
	public float titanTime;

	public float _hidingTime;

	/// <summary>
	/// Number of gem refills bought during Dying; it picks which refuel button is offered next.
	/// </summary>
	private int dyCount;

	private bool fever;

	/// <summary>
	/// Seconds left in robot form; BotTime counts it down from 30.
	/// </summary>
	private float _botTime;

	/// <summary>
	/// Sideways base position of the rig before the bounce and forward offset are added.
	/// </summary>
	private Vector3 tmpPosition;

	/// <summary>
	/// Smoothed forward offset of the rig, eased toward zTarget.
	/// </summary>
	private float zPos;

	private float velx;

	private float zTarget;

	public float _frontD;

	public float _frontThreshold;

	/// <summary>
	/// Cooldown in seconds between BackHit calls from LookAhead.
	/// </summary>
	private float _rayDelay;

	private Ray ray;

	private RaycastHit hit;

	private Material[] mats;

	public Camera _gui;

	public GameObject _refuel0;

	public GameObject _refuel1;

	private void Awake()
	{
		Cache();
	}

	private void Start()
	{
		// The prefab index comes from CoreSetting.curCar; the instance is parented to this rig so
		// it follows trans.
		GameObject carObject = (GameObject)Object.Instantiate(_cars[CoreSetting.curCar], Vector3.zero, Quaternion.identity);
		carObject.transform.parent = trans;
		_car = carObject.GetComponent<VelvelinCar>();
		_jointPos._parent = _car._joint;
		_jointPos._targetScale = _car.gameObject;
		_lookerScript._pos = _car._joint.transform;
		// Each stat is base plus upgrade level times its gain; e.g. base 10, level 3 and gain 2
		// give 16. statGain indices 0 to 3 feed accel, max speed, mileage and control in that
		// order.
		_car._accel = CoreSetting.basePow[CoreSetting.curCar] + (float)CoreSetting.upgradeLvPow[CoreSetting.curCar] * CoreSetting.statGain[0];
		_car._maxSpeed = CoreSetting.baseSpeed[CoreSetting.curCar] + (float)CoreSetting.upgradeLvSpeed[CoreSetting.curCar] * CoreSetting.statGain[1];
		_car._mileage = CoreSetting.baseFuel[CoreSetting.curCar] + (float)CoreSetting.upgradeLvFuel[CoreSetting.curCar] * CoreSetting.statGain[2];
		_car._ctrl = CoreSetting.baseControl[CoreSetting.curCar] + (float)CoreSetting.upgradeLvControl[CoreSetting.curCar] * CoreSetting.statGain[3];
		CoreSetting.gemToLose = 0;
		CoreSetting.itemToLose = new int[6];
		CoreSetting.itemToLose[0] = 0;
		CoreSetting.itemToLose[1] = 0;
		CoreSetting.itemToLose[2] = 0;
		CoreSetting.itemToLose[3] = 0;
		CoreSetting.itemToLose[4] = 0;
		CoreSetting.itemToLose[5] = 0;
		// Only the highest striker item held is spent: item[2] before item[1] before item[0]. This
		// gives preStriker 3, 2 or 1, which Intro turns into Turbo3, Turbo2 or Turbo1, and
		// itemToLose marks which one was spent.
		if (CoreSetting.item[2] > 0)
		{
			CoreSetting.preStriker = 3;
			CoreSetting.item[2]--;
			CoreSetting.itemToLose[2] = 1;
		}
		else if (CoreSetting.item[1] > 0)
		{
			CoreSetting.preStriker = 2;
			CoreSetting.item[1]--;
			CoreSetting.itemToLose[1] = 1;
		}
		else if (CoreSetting.item[0] > 0)
		{
			CoreSetting.preStriker = 1;
			CoreSetting.item[0]--;
			CoreSetting.itemToLose[0] = 1;
		}
		else
		{
			CoreSetting.preStriker = 0;
		}
		// Bumpers follow the same priority pattern: item[4] gives preBumper 2 (buffalo shield in
		// CountDown) and item[3] gives 1 (plain bumper).
		if (CoreSetting.item[4] > 0)
		{
			CoreSetting.itemToLose[4] = 1;
			CoreSetting.preBumper = 2;
			CoreSetting.item[4]--;
		}
		else if (CoreSetting.item[3] > 0)
		{
			CoreSetting.itemToLose[3] = 1;
			CoreSetting.preBumper = 1;
			CoreSetting.item[3]--;
		}
		else
		{
			CoreSetting.preBumper = 0;
		}
		CoreSetting.Save();
		// The force-shield item is taken after this Save. SaveOperation, started at the end of
		// Start, saves again and so includes it. itemToLose[5] is marked only when the ForceShield
		// coroutine actually runs.
		if (CoreSetting.item[5] > 0)
		{
			CoreSetting.preForceShield = true;
			CoreSetting.item[5]--;
		}
		else
		{
			CoreSetting.preForceShield = false;
		}
		_debugMode = true;
		_touchInfo = new TouchInfo[5];
		_ctrlSpeed = 4f;
		_rotationY = 0f;
		_turnSpeed = 20f;
		_invincible = 0f;
		_magnetOn = false;
		_fxStriker.SetEmission(false, 1f);
		_fxMagnet.SetActive(false);
		_fxInvisible.SetActive(false);
		_fxForceShield.SetActive(false);
		BumperOn(false);
		_car._fxBumper.SetActive(false);
		_car._fxBuffalo.SetActive(false);
		// Must run before any material swap so NewInvi can restore the car's own materials.
		MemorizeMaterials();
		swipeUp = 0f;
		// Starting in Intro makes ChangeState launch the Intro coroutine, which drives the
		// countdown.
		state = State.Intro;
		ChangeState();
		_isBot = false;
		// Only cars that can transform start visible as a car and launch the BotCatch, BotTime and
		// BotDown cycle.
		if (_car.isBot)
		{
			setBotVisible(false);
			setCarVisible(true);
			StartCoroutine("BotCatch");
		}
		StartCoroutine("SaveOperation");
	}

	private IEnumerator Tester()
	{
		WWWForm form = new WWWForm();
		for (int i = 0; i < CoreSetting.itemToLose.Length; i++)
		{
			form.AddField("itemToLose[" + i + "]", CoreSetting.itemToLose[i]);
		}
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + string.Empty + 1000 + string.Empty + CwwLib.Cww.secretKey);
		string post_url1 = string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(CwwLib.Cww.postscoreurl + "userId=", WWW.EscapeURL(CwwLib.Cww.userId)), "&score=", 1000), "&timeUsed=", 10), "&distance=", (int)_game._data._distance), "&coin=", 1000), "&gem=", CoreSetting.gemToLose), "&hash=", hash);
		WWW hs_get = new WWW(post_url1, form);
		yield return hs_get;
		Debug.Log(hs_get.text);
	}

	private void Update()
	{
		// Fuel drains 1.25 per second in every state and is kept within 0.._game._maxMileage.
		// Reaching zero switches to Dying; Dying and Dead are excluded so this does not repeat.
		_game._data._fuel -= 1.25f * Time.deltaTime;
		_game._data._fuel = Mathf.Clamp(_game._data._fuel, 0f, _game._maxMileage);
		if (_game._data._fuel <= 0f && state != State.Dying && state != State.Dead)
		{
			alive = false;
			state = State.Dying;
		}
		// The head-direction target sits at the steering x, 9 units ahead of the car joint. The
		// car's rotation then eases toward the looker's rotation at rate 22 per second.
		_headDir.transform.position = new Vector3(_carPos, 0f, _car._joint.transform.position.z + 9f);
		_car.trans.rotation = Quaternion.Lerp(_car.trans.rotation, _looker.transform.rotation, 22f * Time.deltaTime);
		if (_hitTime > 0f)
		{
			_hitTime -= Time.deltaTime;
		}
		if (_invincible > 0f)
		{
			_invincible -= Time.deltaTime;
		}
		// swipeUp decays by 1 per second. A value above 0.2 forces Jump in any state except
		// Hiding, and the running state coroutine hands over on its next frame.
		swipeUp -= Time.deltaTime;
		swipeUp = Mathf.Clamp(swipeUp, 0f, 1f);
		if (swipeUp > 0.2f && state != State.Hiding)
		{
			state = State.Jump;
		}
		// The push from BounceBack eases back to zero at rate 4 per second.
		_bounceAmt = Vector3.Lerp(_bounceAmt, Vector3.zero, 4f * Time.deltaTime);
		if (_strikerTime > 0f)
		{
			_strikerTime -= Time.deltaTime;
		}
		// Turbo speed bleeds off at 10 per second, but not while a striker or turbo boost runs or
		// while hiding. Once it is no longer positive it is pinned at zero.
		if (_strikerTime <= 0f && !_isHiding)
		{
			if (_turboSpeed > 0f)
			{
				_turboSpeed -= 10f * Time.deltaTime;
			}
			else
			{
				_turboSpeed = 0f;
			}
		}
		// Turn speed eases toward zero and is fed to iTween as the y rotation each frame.
		_turnSpeed = Mathf.Lerp(_turnSpeed, 0f, Time.deltaTime);
		iTween.RotateUpdate(base.gameObject, iTween.Hash("y", _turnSpeed));
		// Engine loop pitch follows game speed; e.g. speed 150 gives pitch 1.5.
		_game._sfxPool._sfx[10].audio.pitch = _game._speed / 100f;
	}

	private IEnumerator SaveOperation()
	{
		CoreSetting.Save();
		yield return 0;
	}

	private IEnumerator Intro()
	{
		isIntro = true;
		// CountDown runs in parallel and clears isIntro when it finishes, about 3.7 seconds later;
		// meanwhile the car already accelerates.
		StartCoroutine("CountDown");
		while (isIntro)
		{
			SpeedControl();
			yield return 0;
		}
		// A spent striker item becomes Turbo1, Turbo2 or Turbo3 here. The Normal assignment below
		// then makes ChangeState start the Normal coroutine.
		if (CoreSetting.preStriker > 0)
		{
			SetState("Turbo" + CoreSetting.preStriker);
		}
		SetHidableUIActive(true);
		state = State.Normal;
		ChangeState();
	}

	private IEnumerator CountDown()
	{
		yield return new WaitForSeconds(1f);
		_game._count321go.Count(3);
		_game._sfxPool.PlayOnce(8);
		// Loop sound 11 is used in robot form and 10 otherwise; Update adjusts the pitch of sound
		// 10.
		if (_isBot)
		{
			_game._sfxPool.PlayLoop(11);
		}
		else
		{
			_game._sfxPool.PlayLoop(10);
		}
		yield return new WaitForSeconds(0.9f);
		_game._count321go.Count(2);
		_game._sfxPool.PlayOnce(8);
		yield return new WaitForSeconds(0.9f);
		_game._count321go.Count(1);
		_game._sfxPool.PlayOnce(8);
		// The pre-race bumper item is applied at the count of 1: value 2 starts the buffalo
		// shield, 1 a plain bumper, and 0 nothing.
		switch (CoreSetting.preBumper)
		{
		case 2:
			SetState("BuffaloShield");
			break;
		case 1:
			BumperOn(true);
			break;
		}
		yield return new WaitForSeconds(0.9f);
		_game._count321go.Count(0);
		_game._sfxPool.PlayOnce(9);
		_game._sfxPool.PlayLoop(36);
		isIntro = false;
	}

	private IEnumerator Normal()
	{
		// Main driving loop: animation, touch input, obstacle look-ahead, speed and position, once
		// per frame until state changes.
		while (state == State.Normal)
		{
			if (_hitTime > 0f)
			{
				if (!_isBot)
				{
					PlayAnimation("Hit", true);
				}
			}
			else
			{
				PlayAnimation("Idle");
			}
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					touch = Input.touches[i];
					PauseHandler(touch);
					// Touches in the top 20% of the screen are left to PauseHandler's buttons and
					// do not steer or jump.
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					// Every phase steers; only Moved also feeds the swipe-up jump detection.
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						break;
					case TouchPhase.Moved:
						SteerHandler(touch);
						JumpHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					}
				}
			}
			if (_rayDelay > 0f)
			{
				_rayDelay -= Time.deltaTime;
			}
			// Obstacle look-ahead runs only when no boost is active and the player is not hidden.
			if (_strikerTime <= 0f && !_isHiding)
			{
				LookAhead();
			}
			SpeedControl();
			UpdatePos();
			FuelCheck();
			// Robot-form timeout is checked here as well as in BotTime; _botTime is reset to 30 so
			// it does not fire again at once.
			if (_isBot && _botTime < 0f)
			{
				state = State.TransIntoCar;
				_botTime = 30f;
			}
			yield return 0;
		}
		ChangeState();
	}

	private IEnumerator Jump()
	{
		_game.jumpC++;
		_game._sfxPool.PlayOnce(31);
		float t = 0f;
		swipeUp = 0f;
		Debug.Log(_game.jumpC);
		if (_isBot)
		{
			// In robot form the bot's "Jump0" clip plays at 1.2 speed, because PlayAnimation skips
			// "Jump" for the bot.
			_car._botAnim["Jump0"].speed = 1.2f;
			PlayAnimation("Jump0", true);
		}
		else
		{
			PlayAnimation("Jump", true);
		}
		while (state == State.Jump)
		{
			t += Time.deltaTime;
			// During a jump only pause and button touches are handled, so the car cannot be
			// steered.
			if (Input.touchCount > 0)
			{
				for (int j = 0; j < Input.touches.Length; j++)
				{
					touch = Input.touches[j];
					PauseHandler(touch);
				}
			}
			// A jump lasts 0.85 seconds and then returns to Normal; the landing sound plays on
			// exit.
			if (t > 0.85f)
			{
				state = State.Normal;
			}
			SpeedControl();
			UpdatePos();
			FuelCheck();
			yield return 0;
		}
		_game._sfxPool.PlayOnce(32);
		ChangeState();
	}

	private IEnumerator Hiding()
	{
		_game._voicePool.voice[6].Play(3f);
		_game._sfxPool.PlayOnce(27);
		// Duration is 10 seconds plus the raw itemLv[2] value, not scaled by timeGain; e.g. level
		// 3 gives 13 seconds.
		_hidingTime = 10f + CoreSetting.itemLv[2];
		PlayAnimation("Hidin");
		_isHiding = true;
		_game._skillIcon.Push(2, _hidingTime);
		while (state == State.Hiding)
		{
			if (Input.touchCount > 0)
			{
				for (int k = 0; k < Input.touches.Length; k++)
				{
					touch = Input.touches[k];
					PauseHandler(touch);
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						SteerHandler(touch);
						break;
					}
				}
			}
			// Turbo bleeds here at 10 per second, within 0..50, because Update skips its decay
			// while _isHiding is set.
			_turboSpeed -= 10f * Time.deltaTime;
			_turboSpeed = Mathf.Clamp(_turboSpeed, 0f, 50f);
			_hidingTime -= Time.deltaTime;
			if (_hidingTime <= 0f)
			{
				state = State.Normal;
				_game._skillIcon.Flush(2);
			}
			SpeedControl();
			UpdatePos();
			FuelCheck();
			yield return 0;
		}
		// Leaving Hiding hands over to Hidout, which plays the exit animation and then calls
		// ChangeState, so this coroutine does not call it.
		_hidingTime = 0f;
		_isHiding = false;
		StartCoroutine("Hidout");
	}

	private IEnumerator Invisible()
	{
		// Entry effects, the 2.5× scale-up and the skill icon run whenever this coroutine starts
		// in the Invisible state, which includes landing from a titan jump.
		if (state == State.Invisible)
		{
			_game._voicePool.voice[10].Play(3f);
			_game._sfxPool.PlayOnce(26);
			BumperOn(false);
			UpdateInvinvible(titanTime);
			iTween.ScaleTo(_car.gameObject, new Vector3(2.5f, 2.5f, 2.5f), 0.5f);
			_fxController.PlayFx("FxTitan");
			_game._skillIcon.Push(6, titanTime);
		}
		while (state == State.Invisible)
		{
			if (_hitTime > 0f)
			{
				PlayAnimation("Hit", true);
			}
			else
			{
				PlayAnimation("Idle");
			}
			if (Input.touchCount > 0)
			{
				for (int l = 0; l < Input.touches.Length; l++)
				{
					touch = Input.touches[l];
					PauseHandler(touch);
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						break;
					case TouchPhase.Moved:
						SteerHandler(touch);
						JumpHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					}
				}
			}
			// titanTime counts down, and UpdateInvinvible keeps invincibility at least as long as
			// what remains.
			titanTime -= Time.deltaTime;
			if (titanTime <= 0f)
			{
				state = State.Normal;
			}
			UpdateInvinvible(titanTime);
			SpeedControl();
			UpdatePos();
			FuelCheck();
			yield return 0;
		}
		// A swipe in titan mode sets Jump through Update; that is redirected to TitanJump so the
		// car stays large. Any other exit shrinks it back to normal size.
		if (state == State.Jump)
		{
			state = State.TitanJump;
		}
		else
		{
			iTween.ScaleTo(_car.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}
		ChangeState();
	}

	private IEnumerator TitanJump()
	{
		// titanTime keeps counting down in the air. After 0.75 seconds the camera shakes on
		// landing and state returns to Invisible.
		float t = 0f;
		swipeUp = 0f;
		PlayAnimation("Jump", true);
		while (state == State.TitanJump)
		{
			t += Time.deltaTime;
			titanTime -= Time.deltaTime;
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					touch = Input.touches[i];
					PauseHandler(touch);
				}
			}
			if (t > 0.75f)
			{
				iTween.ShakePosition(Camera.main.gameObject, Vector3.one * 1f, 0.3f);
				state = State.Invisible;
			}
			SpeedControl();
			UpdatePos();
			FuelCheck();
			yield return 0;
		}
		// The car shrinks here only if something else changed the state; the normal landing path
		// keeps the titan scale.
		if (state != State.Invisible)
		{
			iTween.ScaleTo(_car.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}
		ChangeState();
	}

	private bool HitRefuel(Touch touch)
	{
		// Casts from the GUI camera through the touch point to find the refuel buttons by collider
		// name.
		hit = default(RaycastHit);
		ray = _gui.ScreenPointToRay(touch.position);
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider.name == "gem1")
			{
				hit.collider.GetComponent<CwwBtn0>().Shake();
				// The 1-gem refill needs at least one gem; it adds 12 fuel and sets gemToLose to
				// 1.
				if (CoreSetting.gem >= 1)
				{
					_game._sfxPool.PlayOnce(33);
					_game._data._fuel += 12f;
					_refuel0.SetActive(false);
					dyCount++;
					CoreSetting.gemToLose = 1;
				}
			}
			else if (hit.collider.name == "gem5")
			{
				hit.collider.GetComponent<CwwBtn0>().Shake();
				// The 5-gem refill counts only gems left after any earlier 1-gem refill, and sets
				// gemToLose to the running total of 6. For example, with 6 gems after gem1, 6 - 1
				// = 5 qualifies.
				if (CoreSetting.gem - CoreSetting.gemToLose >= 5)
				{
					_game._sfxPool.PlayOnce(33);
					_game._data._fuel += 12f;
					_refuel1.SetActive(false);
					dyCount++;
					CoreSetting.gemToLose = 6;
				}
			}
		}
		return true;
	}

	private IEnumerator Dying()
	{
		_game._sfxPool.PlayOnce(13);
		SetHidableUIActive(false);
		// The car is declared dead only after a 3-second grace period and once game speed has
		// dropped below 1.
		float deadTreshold = 1f;
		float time = 3f;
		// The first death offers the 1-gem refill, the second the 5-gem one, and later ones none.
		// Buttons appear only once the tutorial step reaches 10.
		switch (dyCount)
		{
		case 0:
			if (Tutorial.tutorialStep >= 10)
			{
				_refuel0.SetActive(true);
			}
			break;
		case 1:
			if (Tutorial.tutorialStep >= 10)
			{
				_refuel1.SetActive(true);
			}
			break;
		}
		while (state == State.Dying)
		{
			time -= Time.deltaTime;
			if (_hitTime > 0f)
			{
				PlayAnimation("Hit", true);
			}
			else
			{
				PlayAnimation("Idle");
			}
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					touch = Input.touches[i];
					PauseHandler(touch);
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						HitRefuel(touch);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						SteerHandler(touch);
						break;
					}
				}
			}
			if (_rayDelay > 0f)
			{
				_rayDelay -= Time.deltaTime;
			}
			if (_strikerTime <= 0f && !_isHiding)
			{
				LookAhead();
			}
			UpdatePos();
			// Speed fades toward zero unless fever is active; SpeedControl is not called here.
			if (!fever)
			{
				_normalSpeed = Mathf.Lerp(_normalSpeed, 0f, Time.deltaTime);
			}
			if (_game._speed < deadTreshold && time < 0f)
			{
				state = State.Dead;
				Debug.Log("Dead");
			}
			// Any refuel that makes fuel positive revives the car and hides both refill buttons.
			if (_game._data._fuel > 0f)
			{
				alive = true;
				state = State.Normal;
				_refuel0.SetActive(false);
				_refuel1.SetActive(false);
			}
			yield return 0;
		}
		// On revival the tank gets another 10 fuel and the ability buttons are turned back on.
		if (state != State.Dead)
		{
			alive = true;
			SetHidableUIActive(true);
			_game._data._fuel += 10f;
		}
		ChangeState();
	}

	private IEnumerator Dead()
	{
		_game._comboNum.InstantFill();
		_refuel0.SetActive(false);
		_refuel1.SetActive(false);
		_game._uiCtrl.SetState("Dead");
		_normalSpeed = 0f;
		_turboSpeed = 0f;
		_game._normalSpeed = 0f;
		_game._turboSpeed = 0f;
		_game._speed = 0f;
		// Random.Range with ints excludes the upper bound, so one of voices 3, 4 or 5 plays.
		_game._voicePool.voice[Random.Range(0, 3) + 3].Play(3f);
		yield return 0;
	}

	private IEnumerator TransIntoBot()
	{
		_game._sfxPool.PlayOnce(35);
		// A parallel coroutine keeps steering and moving the rig while this one waits for the
		// transform animation.
		StartCoroutine("TransIntoBotUpdate");
		_isBot = true;
		// The follow target switches to the robot joint so DynamicParent and GetPosition track the
		// robot.
		_car._joint = _car._jointBot;
		_jointPos._parent = _car._joint;
		setBotVisible(true);
		_car._botAnim.Play("Transform");
		_car._carAnim.Play("Transform");
		_game._sfxPool.PlayOnce(35);
		// The car meshes are hidden only after 1.05 seconds, so both forms are visible during the
		// animation.
		yield return new WaitForSeconds(1.05f);
		setCarVisible(false);
		_car._botAnim.Play("Idle");
		state = State.Normal;
		ChangeState();
	}

	private IEnumerator TransIntoBotUpdate()
	{
		// Runs until the state leaves TransIntoBot, then ends without calling ChangeState, since
		// the transform coroutine does that.
		while (state == State.TransIntoBot)
		{
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					touch = Input.touches[i];
					PauseHandler(touch);
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						SteerHandler(touch);
						break;
					}
				}
			}
			UpdatePos();
			yield return 0;
		}
	}

	private IEnumerator TransIntoCar()
	{
		_game._sfxPool.PlayOnce(35);
		StartCoroutine("TransIntoCarUpdate");
		_isBot = false;
		_car._joint = _car._jointCar;
		_jointPos._parent = _car._joint;
		setCarVisible(true);
		_car._botAnim.Play("TransformCar");
		_car._carAnim.Play("TransformCar");
		// A shorter wait than the robot transform before the robot meshes are hidden.
		yield return new WaitForSeconds(0.4f);
		setBotVisible(false);
		_car._carAnim.Play("Idle");
		state = State.Normal;
		ChangeState();
	}

	private IEnumerator TransIntoCarUpdate()
	{
		while (state == State.TransIntoCar)
		{
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touches.Length; i++)
				{
					touch = Input.touches[i];
					PauseHandler(touch);
					if (touch.position.y >= Screen.height * 0.8f)
					{
						continue;
					}
					switch (touch.phase)
					{
					case TouchPhase.Began:
						SteerHandler(touch);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						SteerHandler(touch);
						break;
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						SteerHandler(touch);
						break;
					}
				}
			}
			UpdatePos();
			yield return 0;
		}
	}

	private IEnumerator Striker()
	{
		// Voices 14 to 16 are picked at random.
		_game._voicePool.voice[14 + Random.Range(0, 3)].Play(3f);
		_game._sfxPool.PlayStriker();
		// Duration is 5 seconds plus 0.25 per item level; e.g. level 4 gives 6 seconds.
		// Invincibility is raised to at least that.
		float time = 5f + CoreSetting.itemLv[0] * timeGain;
		_strikerTime = time;
		UpdateInvinvible(time);
		_fxStriker.SetPosition(_car._fxStrikerPos);
		_fxStriker.SetEmission(true, 1f);
		_car._striker.SetActive(true);
		_fxController.PlayFx("FxPanic");
		_game._skillIcon.Push(0, _strikerTime);
		// The loop relies on Update counting _strikerTime down. Meanwhile normal speed grows by 75
		// and turbo by 25 per second.
		while (_strikerTime > 0f)
		{
			_normalSpeed += 75f * Time.deltaTime;
			_turboSpeed += 25f * Time.deltaTime;
			yield return 0;
		}
		_game._skillIcon.Flush(0);
		_fxController.StopFX("FxPanic");
		_fxStriker.SetEmission(false, 1f);
		_car._striker.SetActive(false);
		_game._sfxPool.StopStriker();
		// TurboDown eases the remaining turbo speed to zero over 3 seconds instead of cutting it.
		StartCoroutine("TurboDown");
	}

	private IEnumerator Fever()
	{
		_game._sfxPool.PlayOnce(12);
		// A running Striker is stopped mid-way; this coroutine's own exit turns off the same
		// effects.
		StopCoroutine("Striker");
		fever = true;
		_fxStriker.SetPosition(_car._fxStrikerPos);
		_fxStriker.SetEmission(true, 1f);
		_car._striker.SetActive(true);
		_fxController.PlayFx("FxPanic");
		while (fever)
		{
			// Pinning _strikerTime at 1 each frame keeps look-ahead off and invincibility at 1
			// second or more, until StopFever clears fever.
			_strikerTime = 1f;
			UpdateInvinvible(_strikerTime);
			_normalSpeed += 75f * Time.deltaTime;
			// Turbo drains at 50 per second and is floored at zero while normal speed rises.
			_turboSpeed -= 50f * Time.deltaTime;
			_turboSpeed = ((!(_turboSpeed > 0f)) ? 0f : _turboSpeed);
			yield return 0;
		}
		// Clearing both timers ends the boost and invincibility as soon as fever stops.
		_strikerTime = 0f;
		_invincible = 0f;
		_fxController.StopFX("FxPanic");
		_fxStriker.SetEmission(false, 1f);
		_car._striker.SetActive(false);
		StartCoroutine("TurboDown");
		_game._sfxPool.StopStriker();
	}

	private IEnumerator TurboDown()
	{
		float t = 3f;
		while (t > 0f)
		{
			t -= Time.deltaTime;
			// Eases turbo toward zero at rate 4 per second for 3 seconds.
			_turboSpeed = Mathf.Lerp(_turboSpeed, 0f, 4f * Time.deltaTime);
			yield return 0;
		}
	}

	private IEnumerator Magnet()
	{
		_game._voicePool.voice[11].Play(3f);
		float t = 0f;
		// Duration is 10 seconds plus 0.25 per itemLv[3]. SetState restarts this coroutine, so a
		// new pickup resets the timer.
		float time = 10f + CoreSetting.itemLv[3] * timeGain;
		_magnetOn = true;
		_fxMagnet.SetActive(true);
		_fxMagnet.animation.Play("Magnet Animation");
		_game._skillIcon.Push(8, time);
		while (t < time)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		_magnetOn = false;
		_fxMagnet.SetActive(false);
	}

	private IEnumerator Hidout()
	{
		float t = 0f;
		float time = 0.33f;
		PlayAnimation("Hidout", true);
		while (t < time)
		{
			t += Time.deltaTime;
			yield return 0;
		}
		_turboSpeed = 0f;
		// Only a state still set to Hiding is moved on; otherwise ChangeState restarts whatever
		// state was set meanwhile.
		if (state == State.Hiding)
		{
			state = State.Normal;
		}
		ChangeState();
	}

	private IEnumerator NewInvi()
	{
		_game._voicePool.voice[6].Play(3f);
		_game._sfxPool.PlayOnce(27);
		// Duration is 7 seconds plus 0.25 per itemLv[1]. For that time _isHiding blocks
		// look-ahead, robot transforms and Update's turbo decay.
		float time = 7f + CoreSetting.itemLv[1] * timeGain;
		_game._skillIcon.Push(7, time);
		_isHiding = true;
		// Transforming cars swap robot, car and wheel meshes by index range; other cars swap every
		// material on every mesh.
		if (_car.isBot)
		{
			setBotMat(_car._invisibleShader);
			setCarMat(_car._invisibleShader, _car._invisibleShader);
		}
		else
		{
			foreach (GameObject meshObject in _car._mesh)
			{
				mats = meshObject.renderer.materials;
				for (int i = 0; i < meshObject.renderer.materials.Length; i++)
				{
					mats[i] = _car._invisibleShader;
				}
				meshObject.renderer.materials = mats;
			}
		}
		// Turbo bleeds here at 10 per second, within 0..50, because Update's decay is paused by
		// _isHiding.
		while (time > 0f)
		{
			time -= Time.deltaTime;
			_turboSpeed -= 10f * Time.deltaTime;
			_turboSpeed = Mathf.Clamp(_turboSpeed, 0f, 50f);
			yield return 0;
		}
		_isHiding = false;
		_turboSpeed = 0f;
		// Materials are restored from the arrays memorized in Start, matched by mesh index.
		if (_car.isBot)
		{
			for (int j = 0; j < _car._mesh.Length; j++)
			{
				_car._mesh[j].renderer.materials = materials[j];
			}
		}
		else
		{
			for (int k = 0; k < _car._mesh.Length; k++)
			{
				_car._mesh[k].renderer.materials = materials[k];
			}
		}
		Handheld.ClearShaderCache();
	}

	private IEnumerator Turbo1()
	{
		_game._sfxPool.PlayTurbo();
		float time = 7f;
		_strikerTime = time;
		UpdateInvinvible(time);
		_fxStriker.SetPosition(_car._fxStrikerPos);
		_fxStriker.SetEmission(true, 1f);
		_car._striker.SetActive(true);
		_fxController.PlayFx("FxPanic");
		_game._skillIcon.Push(0, time);
		// Turbo grows at twice the car's accel per second, for 7 seconds with skill icon 0.
		while (_strikerTime > 0f)
		{
			_normalSpeed += 75f * Time.deltaTime;
			_turboSpeed += _car._accel * 2f * Time.deltaTime;
			yield return 0;
		}
		_fxController.StopFX("FxPanic");
		_fxStriker.SetEmission(false, 1f);
		_car._striker.SetActive(false);
		// Unlike Striker, turbo is cut to zero at once instead of going through TurboDown.
		_turboSpeed = 0f;
		_game._sfxPool.StopTurbo();
	}

	private IEnumerator Turbo2()
	{
		_game._sfxPool.PlayTurbo();
		// Same as Turbo1 but for 11 seconds with skill icon 1.
		float time = 11f;
		_strikerTime = time;
		UpdateInvinvible(time);
		_fxStriker.SetPosition(_car._fxStrikerPos);
		_fxStriker.SetEmission(true, 1f);
		_car._striker.SetActive(true);
		_fxController.PlayFx("FxPanic");
		_game._skillIcon.Push(1, time);
		while (_strikerTime > 0f)
		{
			_normalSpeed += 75f * Time.deltaTime;
			_turboSpeed += _car._accel * 2f * Time.deltaTime;
			yield return 0;
		}
		_fxController.StopFX("FxPanic");
		_fxStriker.SetEmission(false, 1f);
		_car._striker.SetActive(false);
		_turboSpeed = 0f;
		_game._sfxPool.StopTurbo();
	}

	private IEnumerator Turbo3()
	{
		_game._sfxPool.PlayTurbo();
		// Same as Turbo1 but for 15 seconds with skill icon 2.
		float time = 15f;
		_strikerTime = time;
		UpdateInvinvible(time);
		_fxStriker.SetPosition(_car._fxStrikerPos);
		_fxStriker.SetEmission(true, 1f);
		_car._striker.SetActive(true);
		_fxController.PlayFx("FxPanic");
		_game._skillIcon.Push(2, time);
		while (_strikerTime > 0f)
		{
			_normalSpeed += 75f * Time.deltaTime;
			_turboSpeed += _car._accel * 2f * Time.deltaTime;
			yield return 0;
		}
		_fxController.StopFX("FxPanic");
		_fxStriker.SetEmission(false, 1f);
		_car._striker.SetActive(false);
		_turboSpeed = 0f;
		_game._sfxPool.StopTurbo();
	}

	private IEnumerator ForceShield()
	{
		CoreSetting.itemToLose[5] = 1;
		_game._voicePool.voice[2].Play(3f);
		_game._sfxPool.PlayOnce(24);
		float time = 15f;
		UpdateInvinvible(time);
		_fxForceShield.SetActive(true);
		// Clearing preForceShield makes later "ForceShield" requests in SetState do nothing, so
		// the shield runs once per race.
		CoreSetting.preForceShield = false;
		_game._skillIcon.Push(5, time);
		while (time > 0f)
		{
			time -= Time.deltaTime;
			yield return 0;
		}
		_fxForceShield.SetActive(false);
	}

	private IEnumerator Buffalo()
	{
		CoreSetting.itemToLose[4] = 1;
		_game._voicePool.voice[0].Play(3f);
		_game._sfxPool.PlayOnce(25);
		_buffaloCount = 3;
		_car._fxBuffalo.SetActive(true);
		_game._skillIcon.Push(4);
		// The effect stays visible while _buffaloCount is above zero; during that time BumperOn
		// ignores calls.
		while (_buffaloCount > 0)
		{
			yield return 0;
		}
		_car._fxBuffalo.SetActive(false);
	}

	/// <summary>
	/// Adds 150 per second to both speeds for 3 seconds, about 450 each in total.
	/// </summary>
	public IEnumerator Turbo()
	{
		float time = 3f;
		float speed = 150f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			_normalSpeed += speed * Time.deltaTime;
			_turboSpeed += speed * Time.deltaTime;
			yield return 0;
		}
	}

	private IEnumerator BotCatch()
	{
		bool done = false;
		while (!done)
		{
			// Transforms into a robot once normal speed passes 66% of the car's maximum, only from
			// Normal and only while not hidden.
			if (_game._normalSpeed > _car._maxSpeed * 0.66f && state == State.Normal && !_isHiding)
			{
				state = State.TransIntoBot;
				done = true;
			}
			yield return 0;
		}
		StartCoroutine("BotTime");
	}

	private IEnumerator BotTime()
	{
		bool done = false;
		_botTime = 30f;
		while (!done)
		{
			_botTime -= Time.deltaTime;
			// After 30 seconds it waits for Normal with no hiding before turning back into a car.
			if (_botTime < 0f && state == State.Normal && !_isHiding)
			{
				state = State.TransIntoCar;
				done = true;
			}
			yield return 0;
		}
		StartCoroutine("BotDown");
	}

	private IEnumerator BotDown()
	{
		// A 10-second cooldown before robot form can be triggered again.
		float time = 10f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			yield return 0;
		}
		StartCoroutine("BotCatch");
	}

	private void UpdatePos()
	{
		// Outside the dead zone the rig moves at a constant sideways speed of _ctrl × speedMul;
		// e.g. ctrl 3 gives about 4.98 units per second. Speed streak effects match the direction,
		// but only above game speed 66.
		_carPos = Mathf.Clamp(_carPos, -4f, 4f);
		if (_carPos < _car._joint.transform.position.x - off)
		{
			velx = (0f - _car._ctrl) * Time.deltaTime * speedMul;
			tmpPosition += Vector3.right * velx;
			if (_game._speed > 66f)
			{
				_fxController.PlayFx("FxSpeedLeft");
				_fxController.StopFX("FxSpeedRight");
				_fxController.StopFX("FxSpeedCen");
			}
			else
			{
				_fxController.StopFX("FxSpeedLeft");
				_fxController.StopFX("FxSpeedRight");
				_fxController.StopFX("FxSpeedCen");
			}
		}
		else if (_carPos > _car._joint.transform.position.x + off)
		{
			velx = _car._ctrl * Time.deltaTime * speedMul;
			tmpPosition += Vector3.right * velx;
			if (_game._speed > 66f)
			{
				_fxController.PlayFx("FxSpeedRight");
				_fxController.StopFX("FxSpeedLeft");
				_fxController.StopFX("FxSpeedCen");
			}
			else
			{
				_fxController.StopFX("FxSpeedLeft");
				_fxController.StopFX("FxSpeedRight");
				_fxController.StopFX("FxSpeedCen");
			}
		}
		else
		{
			// Inside the dead zone the rig eases toward the target at rate _ctrl, so it settles
			// without overshoot.
			tmpPosition = Vector3.Lerp(tmpPosition, new Vector3(_carPos, 0f, 0f), Time.deltaTime * _car._ctrl);
			if (_game._speed > 66f)
			{
				_fxController.PlayFx("FxSpeedCen");
				_fxController.StopFX("FxSpeedRight");
				_fxController.StopFX("FxSpeedLeft");
			}
			else
			{
				_fxController.StopFX("FxSpeedLeft");
				_fxController.StopFX("FxSpeedRight");
				_fxController.StopFX("FxSpeedCen");
			}
		}
		// Forward offset comes from speed: e.g. normal 100 and turbo 20 give 1 + 2 = 3 units
		// ahead, reached by easing at rate 4.
		zTarget = _normalSpeed * 0.01f + _turboSpeed * 0.1f;
		zPos = Mathf.Lerp(zPos, zTarget, 4f * Time.deltaTime);
		trans.position = tmpPosition + _bounceAmt + Vector3.forward * zPos;
	}

	private void FuelCheck()
	{
		if (_game._data._fuel <= 0f)
		{
		}
	}

	private void MemorizeMaterials()
	{
		// One entry per mesh, in the same order as _car._mesh.
		materials = new List<Material[]>();
		for (int i = 0; i < _car._mesh.Length; i++)
		{
			materials.Add(_car._mesh[i].renderer.materials);
		}
	}

	public void SetState(string s)
	{
		// Entry point for pickups and buttons. Most cases start a parallel effect coroutine, while
		// "Invisible" changes the state itself so the running state coroutine hands over.
		switch (s)
		{
		case "Striker":
			StartCoroutine("Striker");
			_fxController.PlayFx("FxStriker");
			state = State.Normal;
			break;
		case "Magnet":
			// Stopping first keeps a single timer running, so a repeat pickup restarts the
			// duration.
			StopCoroutine("Magnet");
			StartCoroutine("Magnet");
			break;
		case "Hiding":
			StopCoroutine("NewInvi");
			StartCoroutine("NewInvi");
			break;
		case "Invisible":
			state = State.Invisible;
			titanTime = 10f;
			break;
		case "Bumper":
			BumperOn(true);
			break;
		case "Turbo1":
			StartCoroutine("Turbo1");
			_fxController.PlayFx("FxTurbo");
			state = State.Normal;
			break;
		case "Turbo2":
			StartCoroutine("Turbo2");
			_fxController.PlayFx("FxTurbo");
			state = State.Normal;
			break;
		case "Turbo3":
			StartCoroutine("Turbo3");
			_fxController.PlayFx("FxTurbo");
			state = State.Normal;
			break;
		case "ForceShield":
			if (CoreSetting.preForceShield)
			{
				StartCoroutine("ForceShield");
				_fxController.PlayFx("FxForceShield");
			}
			break;
		case "BuffaloShield":
			StartCoroutine("Buffalo");
			_fxController.PlayFx("FxBuffalo");
			break;
		case "Fever":
			_fxController.PlayFx("FxFever");
			StartCoroutine("Fever");
			break;
		}
	}

	public void StopFever()
	{
		fever = false;
	}

	public Vector3 GetPosition()
	{
		return _car._joint.transform.position;
	}

	private void SpeedControl()
	{
		// Below 66% of max speed the car gains 4 + 2 × accel per second, and above it accel per
		// second. For example, with max 150 and accel 5 it gains 14 per second up to 99, then 5
		// per second until the cap.
		if (_normalSpeed < _car._maxSpeed * 0.66f)
		{
			_normalSpeed += (4f + _car._accel * 2f) * Time.deltaTime;
		}
		else
		{
			_normalSpeed += _car._accel * Time.deltaTime;
		}
		_normalSpeed = Mathf.Clamp(_normalSpeed, 0f, _car._maxSpeed);
	}

	public void BounceBack(float amount)
	{
		// Pushes the rig backward; Update eases it back.
		_bounceAmt += Vector3.back * amount;
	}

	public void GotCoin(int amount = 1)
	{
		_game._data._coin += amount;
		// The encrypted copy is updated by decrypting, parsing as int, adding the amount and
		// encrypting again, so both counters advance together.
		_game._data._secureCoin = CwwCrypto.Encrypt(System.Convert.ToString(System.Convert.ToInt32(CwwCrypto.Decrypt(_game._data._secureCoin)) + amount));
	}

	public void BumperOn(bool on)
	{
		if (_buffaloCount > 0)
		{
			return;
		}
		// Turning on works only when no bumper is active; turning off always resets the count and
		// plays the off animation.
		if (on && _bumperCount == 0)
		{
			_bumperCount = 1;
			_car._fxBumper.SetActive(true);
			_car._fxBumper.animation.Play("bump0");
			_fxController.PlayFx("FxHit");
		}
		else if (!on)
		{
			_bumperCount = 0;
			_car._fxBumper.SetActive(false);
			_car._fxBumper.animation.Play("bump1");
			_fxController.PlayFx("FxHit");
		}
	}

	public void LookAhead()
	{
		if (!(_invincible > 0f) && _bumperCount == 0 && !(_strikerTime > 0f))
		{
			// The ray starts 0.5 above the car joint and looks 3 units forward, on the enemy layer
			// only.
			ray = new Ray(GetPosition() + Vector3.up * 0.5f, Vector3.forward);
			hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 3f, 1 << (int)Layer.SceneLayer.ENEMY))
			{
				_frontD = hit.distance;
				// BackHit is called once the obstacle is closer than _frontThreshold, then the
				// next call waits 1 second.
				if (_rayDelay <= 0f && hit.distance < _frontThreshold && hit.collider.gameObject.GetComponent<CwwTrigger>())
				{
					hit.collider.gameObject.GetComponent<CwwTrigger>().BackHit();
					_rayDelay = 1f;
				}
			}
		}
	}

	private void JumpHandler(Touch touch)
	{
		// Counts only swipes pointing within about 40 degrees of straight up. For example, a
		// 30-pixel upward move on a 1000-pixel-high screen adds 0.3, enough to jump.
		if (touch.deltaPosition.normalized.y > 0.77f)
		{
			swipeUp += 10f * (touch.deltaPosition.y / Screen.height);
		}
	}

	private void PauseHandler(Touch touch)
	{
		switch (touch.phase)
		{
		case TouchPhase.Began:
			// A new touch in the top-left corner (top 20% of height, left 20% of width) pauses;
			// the button checks run on every new touch.
			if (touch.position.y >= Screen.height * 0.8f && touch.position.x <= Screen.width * 0.2f)
			{
				_btPause.Activate();
			}
			ButtonHandler(touch, _btTurbo);
			ButtonHandler(touch, _btForce);
			ButtonHandler(touch, _btBuffalo);
			break;
		}
	}

	private void ButtonHandler(Touch touch, Button bt)
	{
		if (bt._isActive && bt._delay <= 0f && TouchHit(touch, bt._AABB))
		{
			bt.Activate();
		}
	}

	private bool TouchHit(Touch t, Rect box)
	{
		// Treats box.y as the top edge, with the box extending box.height downward in screen
		// pixels; touches on the edges themselves do not count.
		if (t.position.x > box.x)
		{
			if (t.position.x < box.x + box.width)
			{
				if (t.position.y > box.y - box.height)
				{
					if (t.position.y < box.y)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private void SteerHandler(Touch touch)
	{
		if ((double)Time.timeScale > 0.1)
		{
			// Maps touch x linearly to -5..5; e.g. three quarters across gives 0.75 × 10 − 5 =
			// 2.5. Skipped while the time scale is near zero.
			_carPos = touch.position.x / Screen.width * 2f * touchAdj - touchAdj;
		}
	}

	private void SetHidableUIActive(bool b)
	{
		_btTurbo._isActive = b;
		_btForce._isActive = b;
		_btBuffalo._isActive = b;
	}

	private void ChangeState()
	{
		// The coroutine is started by name, so each State value needs a coroutine with the same
		// name.
		StartCoroutine(state.ToString());
	}

	private void PlayAnimation(string anim, bool instant = false)
	{
		// The name is stored on the car even when the bot skips playing it. Instant plays at once;
		// otherwise the clip crossfades.
		_car._anim = anim;
		if (_isBot)
		{
			if (instant)
			{
				if (anim != "Jump")
				{
					_car._botAnim.Play(anim);
				}
			}
			else
			{
				_car._botAnim.CrossFade(anim);
			}
		}
		else if (instant)
		{
			_car._carAnim.Play(anim);
		}
		else
		{
			_car._carAnim.CrossFade(anim);
		}
	}

	public string GetState()
	{
		return state.ToString();
	}

	public bool IsInvincible()
	{
		if (_invincible > 0f)
		{
			return true;
		}
		return false;
	}

	public void Hit(float t = 0.4f)
	{
		_hitTime = t;
	}

	private void UpdateInvinvible(float val)
	{
		// Only extends invincibility and never shortens it, so overlapping power-ups keep the
		// longest remaining time.
		if (val > _invincible)
		{
			_invincible = val;
		}
	}

	private void setBotVisible(bool q)
	{
		// The index range includes both ends.
		for (int i = _car._botMeshIndex[0]; i <= _car._botMeshIndex[1]; i++)
		{
			_car._mesh[i].SetActive(q);
		}
		_car._jointBot.SetActive(q);
	}

	private void setCarVisible(bool q)
	{
		for (int i = _car._carMeshIndex[0]; i <= _car._carMeshIndex[1]; i++)
		{
			_car._mesh[i].SetActive(q);
		}
		_car._jointCar.SetActive(q);
	}

	private void setBotMat(Material mat)
	{
		for (int i = _car._botMeshIndex[0]; i <= _car._botMeshIndex[1]; i++)
		{
			mats = _car._mesh[i].renderer.materials;
			for (int j = 0; j < _car._mesh[i].renderer.materials.Length; j++)
			{
				mats[j] = mat;
			}
			_car._mesh[i].renderer.materials = mats;
		}
	}

	private void setCarMat(Material mat, Material wheelMat)
	{
		for (int i = _car._carMeshIndex[0]; i <= _car._carMeshIndex[1]; i++)
		{
			mats = _car._mesh[i].renderer.materials;
			for (int j = 0; j < _car._mesh[i].renderer.materials.Length; j++)
			{
				mats[j] = mat;
			}
			_car._mesh[i].renderer.materials = mats;
		}
		// Wheel meshes get one material each, rather than every slot being replaced.
		for (int k = _car._wheelMeshIndex[0]; k <= _car._wheelMeshIndex[1]; k++)
		{
			_car._mesh[k].renderer.material = wheelMat;
		}
	}
}
