/*
 * Base for screen buttons: on start it builds a square hit rectangle, one fifth of the screen
 * width per side, around the object's screen position, and each frame it counts the delay timer
 * down.
 */
using UnityEngine;


public class CwwButton : MonoBehaviour {
	public Camera 	_gui;
	public Rect   	_AABB;
	public Vector2	size;
	
	public float	_delay;
	
	public virtual void Activate() {}
	public virtual void Shake() {}
	
	void Start () {
		Vector3	pos = _gui.WorldToScreenPoint(transform.position);
		
		size = new Vector2(Screen.width * 0.2f, Screen.width * 0.2f);
			
		_AABB = new Rect(pos.x - size.x / 2f, pos.y + size.y / 2f, size.x, size.y);
	}
	
	// Update is called once per frame
	void Update () {
		_delay -= Time.deltaTime;
	}
	
	public void SetDelay(float delay = 0.5f) {
		_delay = delay;
	}
}
