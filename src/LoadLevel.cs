using UnityEngine;


/// <summary>
/// Starts loading the named scene in the background as soon as this object starts.
/// </summary>
public class LoadLevel : MonoBehaviour {
	public string level;
	// Use this for initialization
	void Start () {
		Application.LoadLevelAsync(level);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
