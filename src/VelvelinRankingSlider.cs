/*
 * Scrolls the _par container vertically by touch, with momentum. Start takes the world height
 * between the anchor's corners. Each frame, a touch between 22% and 82% of screen height sets a
 * step from its vertical drag, scaled from screen pixels to that height. The container moves by
 * the step, the step decays toward zero, and passing marginBot or marginTop stops it.
 */
using System.Runtime;
using UnityEngine;


public class VelvelinRankingSlider : UniCache 
	{
		public Anchor _anchor;
		public Transform _par;
		public float _dv, mul;
		private Touch touch;
		private float height3d;
		private float dPos;
		private float scale;
		public float marginBot = 108;
		public float marginTop = -4.7f;
		
		
		private enum Cr : int
		{
			SliderHandler,
		}
	
		
		private void Awake()
		{
			Cache();
		}
		private void Start()
		{
			height3d = _anchor.TopLeft.y - _anchor.BotRight.y;
		}
		private void Update() 
		{
			if(Input.touchCount > 0)
			{
				for (int i =0; i< Input.touches.Length; i++) 
				{
					touch = Input.touches[i];
					
				   if(touch.position.y < Screen.height * 0.82f)
				   {
				  	if(touch.position.y > Screen.height *0.22f)
				  	{
						switch (touch.phase) 
						{
						case TouchPhase.Began:
							// Scale example: a 100-pixel drag on a 1000-pixel screen with height3d
							// 10 gives a step of 1 unit per frame.
							dPos = touch.deltaPosition.y / Screen.height * height3d;
						   break;
						 
						case TouchPhase.Moved:
						  dPos = touch.deltaPosition.y / Screen.height * height3d;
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
			
			_par.position += Vector3.up * dPos;
			
			if(dPos > 0)
			{
				// The step shrinks by 2 units per second and snaps to zero under 0.03.
				dPos -= 2f * Time.deltaTime;
				dPos = (dPos < 0.03f)? 0f:dPos;
			}
			else if(dPos < 0)
			{
				dPos += 2f * Time.deltaTime;
				dPos = (dPos > -0.03f)? 0f:dPos;
			}
			
			if(_par.position.y > marginBot)
			{
				dPos = 0f;
				_par.localPosition = new Vector3(0f, 0f, marginBot);
			}
			
			if(_par.position.y < marginTop)
			{
				dPos = 0f;
				_par.localPosition = new Vector3(0f, 0f, marginTop);
			}
		}
	}
