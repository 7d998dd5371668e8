/*
 * Base for modules, with virtual Init and DeInit hooks that do nothing here.
 */
using UnityEngine;

public class CwwModule : MonoBehaviour {
	public virtual void Init () {

	}

	public virtual void DeInit () {
		
	}
}
