/*
 * Keeps reusable scene objects so they can be spawned without instantiation. On start it collects
 * tagged objects per type and deactivates them all. Create turns one back on at a position: the
 * fixed arrays are walked as rings by a cursor per type, while the lists act as queues of free
 * objects. Absorb deactivates an object and, for queue types, puts it back.
 */
using UnityEngine;

using System.Collections.Generic;

public class CwwPool : MonoBehaviour {
	public CwwGame _game;
	
	/// <summary>
	/// Ring pools: an object counts as free whenever it is inactive, so Absorb only needs to
	/// deactivate it for it to be reused.
	/// </summary>
	public GameObject[] Enemy0;
	public GameObject[] ItemBox;
	public GameObject[] ItemCoin;
	public GameObject[] ItemGold;
	public GameObject[] Turbo;
	public GameObject[] EnemyF;
	public GameObject[] Enemy3;
	
	public GameObject[] FxHitCoin;
	
	/// <summary>
	/// Queue pools: only free objects sit in these lists; Create takes from the front and Absorb
	/// appends at the back.
	/// </summary>
	public List<GameObject> FxFastLine0;
	public List<GameObject> FxFastLine1;
	
	public List<GameObject> EmtAiya;
	public List<GameObject> EmtWow;
	public List<GameObject> EmtWow1;
	public List<GameObject> EmtYoo;
	
	/// <summary>
	/// Ring cursors, each holding the next index to try in its array and kept below that array's
	/// length.
	/// </summary>
	public int Enemy0Count;
	public int EnemyFCount;
	public int Enemy3Count;
	public int ItemBoxCount;
	public int ItemCoinCount;
	public int ItemGoldCount;
	public int TurboCount;
	public int FxHitCoinCount;
	
	// Use this for initialization
	void Start () {
		_game = GameObject.Find("[Game]").GetComponent<CwwGame>();
		
		EmtAiya = new List<GameObject>();
		EmtWow = new List<GameObject>();
		EmtWow1 = new List<GameObject>();
		EmtYoo = new List<GameObject>();
		
		Enemy0 = GameObject.FindGameObjectsWithTag("Enemy0");
		EnemyF = GameObject.FindGameObjectsWithTag("EnemyF");
		ItemBox = GameObject.FindGameObjectsWithTag("ItemBox");
		ItemCoin = GameObject.FindGameObjectsWithTag("ItemCoin");
		 ItemGold = GameObject.FindGameObjectsWithTag("ItemGold");
		FxHitCoin = GameObject.FindGameObjectsWithTag("FxHitCoin");
		
		// The fast-line lists are not recreated, so any entries set in the inspector stay and the
		// tagged objects are added after them.
		FxFastLine0.AddRange(GameObject.FindGameObjectsWithTag("FxFastLine0"));
		FxFastLine1.AddRange(GameObject.FindGameObjectsWithTag("FxFastLine1"));
		
		EmtAiya.AddRange(GameObject.FindGameObjectsWithTag("EmtAiya"));
		EmtWow.AddRange(GameObject.FindGameObjectsWithTag("EmtWow"));
		EmtWow1.AddRange(GameObject.FindGameObjectsWithTag("EmtWow1"));
		EmtYoo.AddRange(GameObject.FindGameObjectsWithTag("EmtYoo"));
		
		// Everything starts inactive, which marks each ring slot as free and matches the rule that
		// the queues hold only free objects.
		foreach(GameObject go in Enemy0) go.SetActive(false);
		foreach(GameObject go in EnemyF) go.SetActive(false);
		foreach(GameObject go in ItemBox) go.SetActive(false);
		foreach(GameObject go in ItemCoin) go.SetActive(false);
		foreach(GameObject go in ItemGold) go.SetActive(false);
		foreach(GameObject go in FxHitCoin) go.SetActive(false);
		
		foreach(GameObject go in FxFastLine0) go.SetActive(false);
		foreach(GameObject go in FxFastLine1) go.SetActive(false);
		
		foreach(GameObject go in EmtAiya) go.SetActive(false);
		foreach(GameObject go in EmtWow) go.SetActive(false);
		foreach(GameObject go in EmtWow1) go.SetActive(false);
		foreach(GameObject go in EmtYoo) go.SetActive(false);
		
		Init();
	}
	
	void Init() {
		Enemy0Count = 0;
		EnemyFCount = 0;
		Enemy3Count = 0;
		ItemBoxCount = 0;
		ItemCoinCount = 0;
		ItemGoldCount = 0;
		TurboCount = 0;
		FxHitCoinCount = 0;
	}
	
	/// <summary>
	/// Unknown type strings match no case and do nothing. Create needs Start to have run, because
	/// the ring arrays are filled there, and each ring array needs at least one object, because
	/// indexing an empty one throws.
	/// </summary>
	public void Create(string type, Vector3 pos) {
		GameObject tmp = null;
		switch(type) {
		case "Enemy0":
			// Only the slot at the cursor is checked: if it is still active, nothing is spawned
			// and the cursor stays put, so one long-lived object blocks its type until it is
			// absorbed.
			if(!Enemy0[Enemy0Count].activeSelf) {
				tmp = Enemy0[Enemy0Count];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				
				// Wraps the cursor: with three Enemy0 objects and the cursor at 2, it becomes 3
				// and then 3 % 3 = 0.
				Enemy0Count++;
				Enemy0Count %= Enemy0.Length;
			}
			break;
		case "EnemyF":
			if(!EnemyF[EnemyFCount].activeSelf) {
				tmp = EnemyF[EnemyFCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				
				tmp.GetComponent<CwwEnemy0>().SoftInit();
				
				Debug.Log("FriendSpawned");
				
				EnemyFCount++;
				EnemyFCount %= EnemyF.Length;
			}
			break;
		case "Enemy3":
			break;
		case "ItemBox":
			if(!ItemBox[ItemBoxCount].activeSelf) {
				tmp = ItemBox[ItemBoxCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				tmp.GetComponent<CwwItemBox>().Init();
				
				ItemBoxCount++;
				ItemBoxCount %= ItemBox.Length;
			}
			break;
		case "ItemCoin":
			if(!ItemCoin[ItemCoinCount].activeSelf) {
				tmp = ItemCoin[ItemCoinCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				tmp.GetComponent<CwwItemCoin>().Init();
				
				ItemCoinCount++;
				ItemCoinCount %= ItemCoin.Length;
			}
			break;
		case "ItemGold":
			if(!ItemGold[ItemGoldCount].activeSelf) {
				tmp = ItemGold[ItemGoldCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				tmp.GetComponent<CwwItemCoin>().Init();
				
				ItemGoldCount++;
				ItemGoldCount %= ItemGold.Length;
			}
			break;
		case "Turbo":
			// Turbo is not filled in Start, so this pool relies on the array set in the inspector.
			if(!Turbo[TurboCount].activeSelf) {
				tmp = Turbo[TurboCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				
				TurboCount++;
				TurboCount %= Turbo.Length;
			}
			break;
		case "FxHitCoin":
			if(!FxHitCoin[FxHitCoinCount].activeSelf) {
				tmp = FxHitCoin[FxHitCoinCount];
				tmp.transform.position = pos;
				tmp.SetActive(true);
				tmp.GetComponent<CwwCoinFXController>().Play(0.4f);
				
				FxHitCoinCount++;
				FxHitCoinCount %= FxHitCoin.Length;
			}
			break;
		
		case "FxFastLine0":
			// An empty queue means every object of this type is in use, and the request is
			// dropped.
			if(FxFastLine0.Count > 0) {
				tmp = FxFastLine0[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				// Taking from the front hands out the object that has been free the longest, since
				// Absorb appends at the back.
				FxFastLine0.RemoveAt(0);
			}
			break;
		case "FxFastLine1":
			if(FxFastLine1.Count > 0) {
				tmp = FxFastLine1[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				FxFastLine1.RemoveAt(0);
			}
			break;
		case "EmtAiya":
			if(EmtAiya.Count > 0) {
				tmp = EmtAiya[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				tmp.GetComponent<CwwEmt>().Play();
				
				EmtAiya.RemoveAt(0);
			}
			break;
		case "EmtWow":
			if(EmtWow.Count > 0) {
				tmp = EmtWow[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				tmp.GetComponent<CwwEmt>().Play();
				
				EmtWow.RemoveAt(0);
			}
			break;
		case "EmtWow1":
			if(EmtWow1.Count > 0) {
				tmp = EmtWow1[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				tmp.GetComponent<CwwEmt>().Play();
				
				EmtWow1.RemoveAt(0);
			}
			break;
		case "EmtYoo":
			if(EmtYoo.Count > 0) {
				tmp = EmtYoo[0];
				tmp.SetActive(true);
				tmp.transform.position = pos;
				
				tmp.GetComponent<CwwEmt>().Play();
				
				EmtYoo.RemoveAt(0);
			}
			break;
		}
	}
	
	/// <summary>
	/// Deactivating first frees ring objects at once; the tag then decides any extra cleanup and
	/// which queue takes the object back.
	/// </summary>
	public void Absorb(GameObject prey) {
		prey.SetActive(false);
		switch(prey.tag) {
			// ItemBox also gets DeInit; other ring types and unlisted tags need nothing beyond
			// deactivation.
			case "ItemBox":
				prey.GetComponent<CwwItemBox>().DeInit();
				break;
			
			case "FxFastLine0":
				FxFastLine0.Add(prey);
				break;
			case "FxFastLine1":
				FxFastLine1.Add(prey);
				break;
			
			case "EmtAiya":
				prey.GetComponent<CwwEmt>().Stop();
				EmtAiya.Add(prey);
				break;
			case "EmtWow":
				prey.GetComponent<CwwEmt>().Stop();
				EmtWow.Add(prey);
				break;
			case "EmtWow1":
				prey.GetComponent<CwwEmt>().Stop();
				EmtWow1.Add(prey);
				break;
			case "EmtYoo":
				prey.GetComponent<CwwEmt>().Stop();
				EmtYoo.Add(prey);
				break;
		}
	}
}
