/*
 * Builds the road blocks for each zone at Start: each zone array is resized to its count and
 * filled with deactivated instances spawned from the Blocks pool, following a per-zone prefab
 * pattern. CwwGame joins these arrays in zone order to form its road.
 */
using UnityEngine;

public class CwwRoadBlock: MonoBehaviour {

	
	public Transform[] z1;
	public Transform[] z2;
	public Transform[] z3;
	public Transform[] z4;
	public Transform[] z5;
	public Transform[] z7;
	
	public Transform[] zT;//tunnel
	
	
	Vector3 pos = Vector3.back * 200;
	
	
	
	public int _zone1TownCount;
	public Transform[] _zone1Town;
	
	
	public int _zone2TunnelCount;
	public Transform[] _zone2Tunnel;
	
	public int _zone3DessertCount;
	public Transform[] _zone3Dessert;
	
	public int _zone4SnowCount;
	public Transform[] _zone4Snow;
	
	public int _zone5TombCount;
	public Transform[] _zone5Tomb;
	
	public int _zone6TerminalCount;
	public Transform[] _zone6Terminal;

	public int _zone7FeverCount;
	public Transform[] _zone7Fever;
	
	

	/// <summary>
	/// Replaces any inspector-set zone arrays with empty ones of the configured sizes.
	/// </summary>
	void Start () {	
		_zone1Town = new Transform[_zone1TownCount];
		_zone2Tunnel = new Transform[_zone2TunnelCount];
		_zone3Dessert = new Transform[_zone3DessertCount];
		_zone4Snow = new Transform[_zone4SnowCount];
		_zone5Tomb = new Transform[_zone5TombCount];
		_zone6Terminal = new Transform[_zone6TerminalCount];
		_zone7Fever = new Transform[_zone7FeverCount];
		
		PopulateBlocksArray();
	}
	

	
	
	void PopulateBlocksArray(){
		int ct = 0;
		
		// Town cycles through z1 and _zone3Dessert through z2 the same way; a source array must be
		// non-empty whenever its count is above 0.
		for(int i = 0; i < _zone1TownCount; i++){
			_zone1Town[i] = PoolManager.Pools["Blocks"].Spawn(z1[i % z1.Length]);
			_zone1Town[i].gameObject.SetActive(false);
		}
		
		
		// Tunnel uses zT[0] first, zT[2] last and zT[1] between; a count of 1 gives only zT[0].
		for(int i = 0; i < _zone2TunnelCount; i++){
			if(i == 0)
				_zone2Tunnel[i] = PoolManager.Pools["Blocks"].Spawn(zT[0]);
			else if(i == _zone2TunnelCount - 1)
				_zone2Tunnel[i] = PoolManager.Pools["Blocks"].Spawn(zT[2]);
			else 
				_zone2Tunnel[i] = PoolManager.Pools["Blocks"].Spawn(zT[1]);
			
			_zone2Tunnel[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < _zone3DessertCount; i++){
			_zone3Dessert[i] = PoolManager.Pools["Blocks"].Spawn(z2[i % z2.Length]);
			_zone3Dessert[i].gameObject.SetActive(false);
		}
		
		
		// After z3[0], snow cycles z3[1] to z3[4]: i = 1 to 4 give 1 to 4, and i = 5 gives 1
		// again, so z3 needs five entries for counts above 4.
		for(int i = 0; i < _zone4SnowCount; i++){
			if(i == 0)
				_zone4Snow[i] = PoolManager.Pools["Blocks"].Spawn(z3[0]);
			else 
				_zone4Snow[i] = PoolManager.Pools["Blocks"].Spawn(z3[(i - 1) % 4 + 1]);
			
			_zone4Snow[i].gameObject.SetActive(false);
		}
		
		// Tomb uses z4[0] first, the last z4 entry last, and alternates z4[1] and z4[2] between.
		for(int i = 0; i < _zone5TombCount; i++){
			if(i == 0)
				_zone5Tomb[i] = PoolManager.Pools["Blocks"].Spawn(z4[0]);
			else if(i == _zone5TombCount - 1)
				_zone5Tomb[i] = PoolManager.Pools["Blocks"].Spawn(z4[z4.Length - 1]);
			else 
				_zone5Tomb[i] = PoolManager.Pools["Blocks"].Spawn(z4[(i - 1) % 2 + 1]);
			
			
			
			
			_zone5Tomb[i].gameObject.SetActive(false);
		}
		ct = 0;
		for(int i = 0; i < _zone6TerminalCount; i++){
			_zone6Terminal[i] = PoolManager.Pools["Blocks"].Spawn(z5[0]);
			_zone6Terminal[i].gameObject.SetActive(false);
		}
		
		
		for(int i = 0; i < _zone7FeverCount; i++){
			_zone7Fever[i] = PoolManager.Pools["Blocks"].Spawn(z7[i % z7.Length]);
			_zone7Fever[i].gameObject.SetActive(false);
		}
	}
}
