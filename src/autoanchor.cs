/*
 * Pins this object to a corner or side of the anchor rectangle once a second through the cached
 * trans. _top and _left choose the edge: 1 picks TopLeft, -1 picks BotRight, and _offset is added.
 * Any other _top leaves y unchanged, and any other _left skips the update entirely.
 */
using UnityEngine;
using System.Collections;

public class AutoAnchor : UniCache
{
	public Anchor _anchor;
	public int _top;
	public int _left;
	public Vector2 _offset;
	
	void Start () 
	{
		Cache();
		// Started by name, so it can also be stopped by name.
		StartCoroutine ("Anchoring");
	}
	
	//------------------
	IEnumerator Anchoring()
	{
		while(true)
		{
			if(_top == 1)
			{
				if(_left == 1)
				{
					trans.position = new Vector3( _anchor.TopLeft.x + _offset.x,
												  _anchor.TopLeft.y + _offset.y,
												  trans.position.z );
				}
				else if(_left == -1)
				{
					trans.position = new Vector3( _anchor.BotRight.x + _offset.x,
												 _anchor.TopLeft.y + _offset.y,
												  trans.position.z );
				}
			}
			else if(_top == -1)
			{
				if(_left == 1)
				{
					trans.position = new Vector3( _anchor.TopLeft.x + _offset.x,
												  _anchor.BotRight.y + _offset.y,
												  trans.position.z );
				}
				else if(_left == -1)
				{
					trans.position = new Vector3( _anchor.BotRight.x + _offset.x,
												  _anchor.BotRight.y + _offset.y,
												  trans.position.z );
				}
			}
			else
			{
				if(_left == 1)
				{
					trans.position = new Vector3( _anchor.TopLeft.x + _offset.x,
												  trans.position.y,
												  trans.position.z );
				}
				else if(_left == -1)
				{
					trans.position = new Vector3( _anchor.BotRight.x + _offset.x,
												  trans.position.y,
												  trans.position.z );
				}
			}
			// The position updates only once per second, so anchor changes take up to a second to
			// show.
			yield return new WaitForSeconds(1.0f);
		}
	}
	
}
