/*
 * A turbo strip that hides itself on Start, then scrolls back at 60% of game speed and returns to
 * the pool past _visibleMargin. The player's Turbo coroutine runs only while the player is inside
 * its trigger.
 */
using UnityEngine;

public class CwwTurbo : UniCache
{
	public CwwPlrCtrl player;
	public CwwGame _game;
    public CwwPool _pool;
	// Use this for initialization
	void Start()
	{
        Cache();
        gameObject.SetActive(false); 
	}

    public void Init()
    {
    }

	// Update is called once per frame
	void Update()
	{
        if (trans.position.z < (int)_game._player._car._joint.transform.position.z+5){
            if(go.layer!=21){
                go.layer = 21;
            }
        } else {
            if(go.layer!=0){
                go.layer = 0;
            }
        }
		trans.position += Vector3.back * ( _game._speed * 0.6f * Time.deltaTime);

        if (trans.position.z < _game._visibleMargin)
        {
            _pool.Absorb(gameObject); 
        }
	}    

	void OnTriggerEnter(Collider col){
		if(col.tag=="Player"){
			// The coroutine is started and stopped by name, so the player must define one named
			// Turbo.
			player.StartCoroutine("Turbo");
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.tag=="Player"){
			player.StopCoroutine("Turbo");
		}
	}
}
