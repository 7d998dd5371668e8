/*
 * ClampY copies the target's position but keeps y at or above _min. ClampY0 moves only its own y
 * up to _min while the target is below it.
 */
using UnityEngine;

public class ClampY : MonoBehaviour
{
	public float _min;
	public GameObject _target;
	
	void Update ()
	{
		if(_target.transform.position.y < _min)
		{
			transform.position = new Vector3(_target.transform.position.x, _min, _target.transform.position.z);
		}
		else
		{
			transform.position = _target.transform.position;
		}
	}
}

public class ClampY0 : MonoBehaviour
{
	public float _min;
	public GameObject _target;
	
	void Update ()
	{
		if(_target.transform.position.y < _min)
		{
			transform.position = new Vector3(transform.position.x, _min, transform.position.z);
		}
		else
		{
			transform.position = transform.position;
		}
	}
}
