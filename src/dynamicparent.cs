/*
 * Makes this object follow a parent's position and rotation every frame while copying scale from
 * another object, without real transform parenting. DynamicParents follows whichever of several
 * parents is active.
 */
using UnityEngine;

public class DynamicParent : MonoBehaviour
{
	public GameObject _parent;	
	public GameObject _targetScale;	
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = _parent.transform.position;
		transform.rotation = _parent.transform.rotation;
		transform.localScale = _targetScale.transform.localScale ;
	}
}

public class DynamicParents : MonoBehaviour
{
	public GameObject[] _parent;	
	public GameObject _targetScale;	
	
	// Update is called once per frame
	void Update ()
	{
		// If several parents are active, the last active one wins that frame; if none is, the
		// transform is left as is.
		foreach (GameObject p in _parent)
		{
			if(p.activeSelf)
			{
				transform.position = p.transform.position;
				transform.rotation = p.transform.rotation;
				transform.localScale = _targetScale.transform.localScale ;
			}
		}
	}
}
