/*
 * Base behaviour for objects on the road. On wake it caches its components, finds the object named
 * [Game] and takes its pool, then calls the overridable Init. Each unpaused frame it moves back by
 * the game speed minus its own speed, runs Update0, and goes back to the pool once behind the
 * visible margin.
 */
using UnityEngine;


public class CwwEnemy : UniCache {
	protected 	CwwGame			_game;
	protected	CwwPool			_pool;
	
	protected	enum State 	{ Idling, Laning, Hit, Adjusting }
	protected	State			state;
	
	public		float			_tmpSpeed;
	public		float			_speed;
	public		float			_sideSpeed;
	public		float			_hitTime;
	public		bool[]			_hit;
	public		int				_currentLane;
	public 		int				_targetLane;
	
	public		Vector3			_bounceAmt;
	
	protected 	Vector3 		tmpPosition;
	
	public virtual void Init() {}
	
	public virtual void ActivateOn(CwwPlrCtrl _player) {
		
	}
	public virtual void ActivationOn2(CwwPlrCtrl _player) {
		
	}
	
	public virtual void GotHit() {}
	public virtual void GotHit2() {}
	public virtual void GotDie() {}
	public virtual void Update0(float dt) {}
	
	public void BounceBack(float amount) {
		_bounceAmt += Vector3.back * amount;
	}
	
	void Awake() {
		Cache();
		
		_game = GameObject.Find("[Game]").GetComponent<CwwGame>();
		_pool = _game._pool;
		
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		if(!_game._isPause) {
			// With a game speed of 20 and an own speed of 5, the object moves 15 units back per
			// second.
			trans.position += Vector3.back * (_game._speed - _speed) * Time.deltaTime;
			Update0(Time.deltaTime);
			if(trans.position.z < _game._visibleMargin) {
				_pool.Absorb(gameObject);
			}
			
			
			trans.position += _bounceAmt;
		}
	}
}
