/*
 * Scrolls a horizontal row of face transforms by moving their shared parent with touch drags in a
 * band of the screen, then lets that motion coast and slow each frame. Each face is scaled and
 * pushed in z by its distance from the slider's middle. The row is clamped so the first face never
 * passes right of the middle and the tenth never passes left of it.
 */
using UnityEngine;

public class CwwFriendSlider: UniCache
{
	public Anchor _anchor;
	public Transform[] faces;
	public Transform _par;	
	public Vector3 _mid;
	public float _dv;
	public float mul;
	Touch touch;
	float width3d;
	float dPos; 
	float scale;
	void Awake()
	{
		Cache();
	}
	void Start () 
	{
		// _mid is the x halfway between the anchor corners, at this object's own y and z.
		this._mid = new Vector3((_anchor.BotRight.x + _anchor.TopLeft.x)/2, this.trans.position.y, this.trans.position.z);
		this.width3d = this._anchor.BotRight.x - this._anchor.TopLeft.x;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.touchCount > 0)
		{
			for (int touchCount = 0; touchCount < Input.touches.Length; touchCount++)
			{
				touch = Input.touches[touchCount];
				// Only touches between 73% and 92% of screen height steer. A pixel delta becomes
				// world units as a fraction of screen width times width3d, e.g. 100 px on an 800
				// px screen with width3d 8 gives 1.
				if (touch.position.y < Screen.height*.92f && touch.position.y > Screen.height*.73f)
				{	
				
				
					switch (touch.phase)
					{
						case TouchPhase.Began: dPos = touch.deltaPosition.x/Screen.width*width3d; break;
						case TouchPhase.Moved: dPos = touch.deltaPosition.x/Screen.width*width3d; break;
						case TouchPhase.Stationary: break;
					
						case TouchPhase.Ended: break;
						case TouchPhase.Canceled: break;
					}
				
				
				}
			}
		}
	
		foreach (Transform go in faces)
		{
			if (go != null)
			{	
				// A face 10 units from _mid with mul 0.1 gets (30 - 10) * 0.1 = 2, so it is scaled
				// 2 and placed at z = -2.
				scale = (30 - Mathf.Abs(go.position.x - _mid.x))*mul;
				go.localScale = new Vector3(scale, scale, scale);
				go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y,-scale);
			}
		}
		
		_par.position += Vector3.right*dPos;
		
		// dPos is still applied after the finger lifts, so it shrinks by Time.deltaTime each frame
		// and snaps to zero inside 0.03.
		if (dPos > 0)
		{	
			dPos -= Time.deltaTime; 
			dPos = (dPos < 0.03f)? 0.0f : dPos;
		}
		else if (dPos < 0)
		{
			dPos += Time.deltaTime;
			dPos = (dPos > -0.03f)? 0.0f : dPos;
		}
	
		// faces must hold at least ten entries; hitting either end stops the motion and snaps the
		// parent to a fixed local x.
		if (faces[0] != null)
		{
			if (faces[0].position.x > _mid.x)
			{
				dPos = 0.0f;
				_par.localPosition = new Vector3(_mid.x, _par.localPosition.y, _par.localPosition.z);
			}
		}
		if (faces[9] != null)
		{
			if (faces[9].position.x < _mid.x)
			{
				dPos = 0.0f;
				_par.localPosition = new Vector3(_mid.x-45, _par.localPosition.y, _par.localPosition.z);
			}
		}
	}

	enum Cr
	{
		SliderHandler = 0
	}
}
