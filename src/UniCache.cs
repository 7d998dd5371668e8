/*
 * Cache stores the GameObject, Transform and Renderer in fields for later use by subclasses.
 */
using UnityEngine;

public class UniCache : MonoBehaviour {
	[HideInInspector]
	public GameObject 	go;
	[HideInInspector]
	public Transform	trans;
	[HideInInspector]
	public Renderer		ren;
	
	public void Cache() {
		go		= gameObject;
		trans 	= transform;
		ren	  	= renderer;
	}
}
