/*
 * Each frame, places the shadow at _joint's x and z just above the ground and grows it from its
 * starting scale by a quarter of the joint's height.
 */
using UnityEngine;

public class CwwShadow : UniCache {

	public GameObject _joint;
	private Vector3 _scale;

	private void Start () {
		Cache();
		_scale = trans.localScale;
	}
	
	private void Update () {

		trans.position = new Vector3(_joint.transform.position.x, .001f, _joint.transform.position.z);
		trans.localScale = Vector3.Lerp(transform.localScale, _scale + new Vector3(_joint.transform.position.y/4f, _joint.transform.position.y/4f, _joint.transform.position.y/4f), 100 * Time.deltaTime);
	}
}
