using UnityEngine;


/// <summary>
/// Holds skill object references only. Start and Update have no behaviour.
/// </summary>
public class SkillLeftRight : MonoBehaviour {
	public GameObject[] _skill;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
