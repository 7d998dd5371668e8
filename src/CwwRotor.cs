using UnityEngine;


/// <summary>
/// Speed is degrees per second per axis. Scaling by deltaTime keeps it frame-rate independent.
/// </summary>
public class CwwRotor : MonoBehaviour {
	public Vector3 speed;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(speed * Time.deltaTime);
	}
}
