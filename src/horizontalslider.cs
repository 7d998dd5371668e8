/*
 * Scrolls the row of faces under _par left and right with horizontal touch swipes made inside a
 * vertical band of the screen. The swipe distance in pixels is scaled to world units by the anchor
 * width, kept in dPos and added to _par's x every frame. dPos then decays toward zero, and the row
 * is stopped and snapped back when either end passes the centre.
 */
using UnityEngine;


public class HorizontalSlider : UniCache
{
	Touch touch;
	public Anchor _anchor;
	public Transform[] faces; //=> from 0 to 6 column face
	private float width3d;
	public Transform _par;
	
	public Vector3 _mid;
	public float _dv;
	// deltaPos
	private float dPos;
	private float scale;
	public float mul;
	public float touchMarginTop; 
	public float touchMarginBot; 
	
	
	void Awake()
	{
		Cache();
	}
	
	enum Cr {SliderHandler}
	
	void Start () 
	{
		// _mid is the horizontal centre of the anchor rectangle and acts as the clamp line for the
		// first and last faces.
		_mid = new Vector3( (_anchor.BotRight.x + _anchor.TopLeft.x ) / 2.0f ,
							trans.position.y, 
							trans.position.z );
		width3d = _anchor.BotRight.x - _anchor.TopLeft.x;
	}
	
	void Update () 
	{		
		if (Input.touchCount > 0) 
		{			
			for (int i = 0; i < Input.touches.Length; i++) 
			{
				touch = Input.touches[i];
				
				// Only touches between touchMarginBot and touchMarginTop, given as fractions of
				// screen height, count.
				if(touch.position.y < Screen.height * touchMarginTop)
				{
					if(touch.position.y > Screen.height * touchMarginBot)
					{
						switch(touch.phase)
						{						
						case TouchPhase.Began:	
							// A 100-pixel drag on an 800-pixel-wide screen with width3d 8 gives
							// dPos 1 world unit per frame.
							dPos = (touch.deltaPosition.x / Screen.width) * width3d;
							break;
						case TouchPhase.Moved:
							dPos = (touch.deltaPosition.x / Screen.width) * width3d;
							break;
						case TouchPhase.Stationary:
							break;
						case TouchPhase.Ended:
						case TouchPhase.Canceled:
							break;
						}
					}
				}
			}
		}
		
		foreach (Transform f in faces)
		{
			f.transform.position = new Vector3( f.transform.position.x, 
												f.transform.position.y, 
												-scale ); 
		}
		
		_par.position = _par.position + Vector3.right * dPos ;
		
		if(dPos > 0)
		{
			// Decays by deltaTime each frame and snaps to zero once below 0.03.
			dPos -= Time.deltaTime ; dPos = (dPos < 0.03f) ? 0.0f : dPos;
		}
		else if(dPos < 0)
		{
			dPos += Time.deltaTime ; dPos = (dPos > -0.03f) ? 0.0f : dPos;
		}
		
		
		// Once the first face moves right of centre, motion stops and _par is snapped back.
		if(faces[0].position.x > _mid.x)
		{
			dPos = 0.0f;
			_par.localPosition = new Vector3(_mid.x, 0.0f,0.0f);
		}
		
		
		if(faces[(faces.Length - 1)].position.x < _mid.x)
		{
			dPos = 0.0f;
			_par.localPosition = new Vector3(_mid.x + 33.5f, 0.0f,0.0f);
		}
		
		
	}
	
	
}
