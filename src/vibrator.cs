/*
 * While waiting is true, iTween shakes the object's rotation around y again and again, pausing 0.4
 * to 0.6 seconds between shakes.
 */
using UnityEngine;
using System.Collections;

public class Vibrator : MonoBehaviour 
{
	public bool waiting;
	
	// Use this for initialization
	void Start () 
	{
		waiting = false;
	}	
	
	public void Wait(bool waiting)
	{
		this.waiting = waiting;
		// Stopping first keeps at most one shake loop running when Wait is called repeatedly.
		StopCoroutine("WaitForClick");
		if(waiting)
			StartCoroutine("WaitForClick");
	}
	
	IEnumerator WaitForClick()
	{
		while(waiting)
		{
			iTween.ShakeRotation(gameObject, new Vector3(0, 5, 0), 0.3f);
			yield return new WaitForSeconds(0.3f + Random.Range(0.1f, 0.3f));
		}
	}
}
