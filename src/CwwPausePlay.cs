/*
 * Calls Cache on start; its Activate and Deactivate do nothing.
 */
using UnityEngine;

public class CwwPausePlay : UniCache {

	private void Start () {
		Cache();
	}

	public void Activate () {
		
	}

	public void Deactivate () {
		
	}
}
