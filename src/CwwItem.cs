/*
 * Base for pooled pickups: Awake caches, finds the game and pool, then calls the virtual Init;
 * Update passes deltaTime to Update0, and Die returns the object to the pool.
 */
using UnityEngine;

public class CwwItem : UniCache {
	protected CwwGame _game;
	public CwwPool _pool;
	
	public virtual void Init(){
		
	}
	
	public void Die(){
		_pool.Absorb(gameObject);
	}
	
	public virtual void ActivateOn(CwwPlrCtrl _player){
		
	}
	
	public virtual void Update0(float dt){
		
	}
	
	void Awake(){
		Cache();
		_game = GameObject.Find("[Game]").GetComponent<CwwGame>();
		_pool = GameObject.Find("[Game]/Pool").GetComponent<CwwPool>();
		Init();
	}
				
	void Update () {
		Update0(Time.deltaTime);
	}
}
