/*
 * Turns this object every frame to face the main camera, which Awake assigns as the target.
 */
using UnityEngine;

public class Lookat : MonoBehaviour
{
	public GameObject _target;
	public bool _instant;
	
	void Awake()
	{
		_target = Camera.main.gameObject;
	}
	
	void Update ()
	{
		transform.LookAt(_target.transform);		
	}
	
}
