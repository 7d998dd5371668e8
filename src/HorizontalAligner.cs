/*
 * Lays out each object in _obj along the x axis of the anchor rectangle, one sixth of its width
 * apart, and reapplies this every frame in LateUpdate.
 */
using UnityEngine;

public class HorizontalAligner : MonoBehaviour 
{
	public GameObject[] _obj;
	public Anchor _anchor;
	public float _offLeft;
	
	// Use this for initialization
	void Start () 
	{
		Reset();
	}
	
	void LateUpdate()
	{
		Reset();
	}
	
	public void Reset()
	{
		for (int i = 0; i < _obj.Length ; ++i)
		{
			float width = _anchor.BotRight.x - _anchor.TopLeft.x ;
			// With width 12 and _offLeft 10, object 2 lands at TopLeft.x + 1.2 + 4.
			float posx = _anchor.TopLeft.x + (_offLeft * width / 100) + (width / 6.0f) * i ;
			float posy = _obj[i].transform.position.y;
			float posz = _obj[i].transform.position.z;
			_obj[i].transform.position = new Vector3 (posx, posy, posz);
		}
	}
}
