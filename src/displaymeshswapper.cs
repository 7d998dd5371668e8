/*
 * Cycles through the mesh objects, showing one at a time and switching every interval seconds.
 */
using UnityEngine;
using System.Collections;

public class DisplayMeshSwapper : MonoBehaviour 
{
	public float interval;
	public GameObject[] mesh;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(Swapper());
	}
	
	IEnumerator Swapper()
	{
		int index = 0;
		
		while(true)
		{	
			// The index advances before the first toggle, so with three meshes the order is 1, 2,
			// 0, 1.
			index++;
			index %= mesh.Length;
			Toggle(index, mesh);
			yield return new WaitForSeconds(interval);
		}
	}
	
	void Toggle (int i, GameObject[] go)
	{
		foreach (GameObject a in go)
		{
			a.SetActive(false);
		}
		go[i].SetActive(true);
	}
}
