using UnityEngine;


/// <summary>
/// No behaviour; Start is empty.
/// </summary>
public class PlayMovie : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
}
