/*
 * Keeps this object centred horizontally in the anchor rectangle. A looping coroutine re-centres
 * it about three times a second and leaves y and z as they are.
 */
using UnityEngine;
using System.Collections;

public class HorizontalMid : MonoBehaviour 
{
	public Anchor _anchor;
	
	// Use this for initialization
	void Start () 
	{
		// Cr.SlowUpdate.ToString() gives the method name, so the coroutine is started by its name
		// string.
		StartCoroutine(Cr.SlowUpdate.ToString());
	}
	
	IEnumerator SlowUpdate()
	{
		while(true)
		{
			Reset();
			yield return new WaitForSeconds(0.33f);
		}
	}
	
	// reset title to middle
	public void Reset()
	{
		float width = _anchor.BotRight.x - _anchor.TopLeft.x ;
		float posx = _anchor.TopLeft.x + (width / 2.0f);
		float posy = transform.position.y;
		float posz = transform.position.z;
		transform.position = new Vector3 (posx, posy, posz);
	}
	
	enum Cr { SlowUpdate }
}
