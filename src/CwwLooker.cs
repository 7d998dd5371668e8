using UnityEngine;

public class CwwLooker : UniCache
{
    public Transform _target;
    public Transform _pos;
	// Use this for initialization
	void Start ()
    {
        Cache();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // It eases toward _pos at height 0 over 0.33 seconds, then faces _target every frame.
        iTween.MoveUpdate(go, new Vector3(_pos.position.x,0,_pos.position.z), 0.33f);
        trans.LookAt(_target.position);
	}
}
