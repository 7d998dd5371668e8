/*
 * Shakes this object's Y rotation repeatedly until Stop is called.
 */
using UnityEngine;
using System.Collections;

public class Attention : MonoBehaviour
{
	private bool stop;
	
    public float shakeAmt = 3.0f;
    public void AttentionPls()
    {
		// Stops any running loop first, so repeated calls don't stack two shake loops.
		StopAllCoroutines();
		stop = false;
		StartCoroutine(ShakeLoop());
    }
	
    public void Stop()
    {
		stop = true;
    }

    IEnumerator ShakeLoop()
    {
		while(!stop)
		{
	        iTween.ShakeRotation(this.gameObject, new Vector3(0f, shakeAmt, 0f), 0.3f);
			yield return new WaitForSeconds(0.3f + Random.Range(0.1f, 0.3f));
		}
    }
	
}
