/*
 * Collects log lines pushed as strings, ints or floats. Each frame it drops the oldest entry while
 * 22 pixels per line would exceed half the screen height.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class LogGuy : MonoBehaviour
{
	
	private List<string> Log = new List<string>();
  	private int line;
	private int lineMax = 60;
	private float cd = 3;
	
	private IEnumerator AutoDestruct()
	{
		while(true)
		{
			Log.RemoveAt(0);
			yield return new WaitForSeconds(0.66f);
		}
	}
	
	public void Push(string s)
	{
		Log.Add(s);
	}
	
	public void Push(int s)
	{
		Log.Add(s.ToString());
	}
	
	public void Push(float s)
	{
		Log.Add(s.ToString());
	}
	
	public  void Clear()
	{
		Log.Clear();
	}
	
	void Update()
	{
		// On a 720-pixel screen, trimming starts at 17 lines, since 17 × 22 = 374 > 360.
		if(Log.Count * 22 > Screen.height / 2)
		{
			Log.RemoveAt(0);
		}
	}
}
