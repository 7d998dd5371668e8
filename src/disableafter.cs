/*
 * DisableAfter deactivates its object about three seconds after it starts updating; DisableOnStart
 * deactivates its object as soon as Start runs.
 */
using UnityEngine;

public class DisableAfter : MonoBehaviour 
{
	float time = 3.0F;
	
	// Update is called once per frame
	void LateUpdate () 
	{
		time -= Time.deltaTime ;
		
		if(time < 0)
		{
			gameObject.SetActive(false);
		}
	}
}

public class DisableOnStart : MonoBehaviour 
{
	void Start () 
	{
		gameObject.SetActive(false);
	}
}
