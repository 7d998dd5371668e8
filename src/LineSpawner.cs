/*
 * Each frame adds game speed times frame time to a counter; once it passes 10, the counter resets
 * and one fast-line effect is requested at each spawner, raised by a random 0 to 5 units.
 */
using UnityEngine;

using System.Collections;

public class LineSpawner : MonoBehaviour {
	public CwwGame _game;
	public CwwPool _pool;
	
	public GameObject _spawner0;
	public GameObject _spawner1;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("StartSpawner");
	}
	
	IEnumerator StartSpawner() {
		float	interval 	= 10;
		float	intervalC 	= 0;
		
		for(;;) {
			intervalC += _game._speed * Time.deltaTime;
			
			if(intervalC > interval) {
				intervalC = 0;
				
				_pool.Create("FxFastLine0", _spawner0.transform.position + Vector3.up * Random.Range(0f, 5f));
				_pool.Create("FxFastLine1", _spawner1.transform.position + Vector3.up * Random.Range(0f, 5f));
			}
			yield return 0;
		}
	}
}
