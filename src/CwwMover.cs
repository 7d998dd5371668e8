using UnityEngine;


/// <summary>
/// Only stores _speed. Start and Update apply no movement.
/// </summary>
public class CwwMover : MonoBehaviour {
	public Vector3 _speed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
