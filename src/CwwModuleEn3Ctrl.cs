using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Brings the roadside hazard (CwwEnemy3) into the race from its PoolManager pool: one every
/// interval units of road, in a random lane. A hazard that has left the road goes back to the pool.
/// </summary>
public class CwwModuleEn3Ctrl : CwwModule {

	public Transform prefab;
	public string pool = "fxPool";
	public float interval = 2000f;

	private CwwGame _game;
	private List<Transform> spawned = new List<Transform>();

	public override void Init () {
		base.Init();
		_game = GameObject.Find("[Game]").GetComponent<CwwGame>();
		StartCoroutine(StartEn3Spawner());
	}

	private IEnumerator StartEn3Spawner () {
		float d = 0;
		while(true){
			d += _game._speed * Time.deltaTime;
			if(d > interval){
				d -= interval;
				// CwwEnemy3 leaves the road by deactivating itself; those copies are given back first.
				for(int i = spawned.Count - 1; i >= 0; i--){
					if(!spawned[i].gameObject.activeSelf){
						PoolManager.Pools[pool].Despawn(spawned[i], 0f);
						spawned.RemoveAt(i);
					}
				}
				Transform t = PoolManager.Pools[pool].Spawn(prefab);
				t.position = _game._spawner[Random.Range(0,5)].transform.position;
				spawned.Add(t);
			}
			yield return 0;
		}
	}
}
