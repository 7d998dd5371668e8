using UnityEngine;

/// <summary>
/// The race's effect prefabs, spawned from the "fxPool" pool: hits on enemies and combo wows, at fxPos.
/// </summary>
public class CwwModuleFx : CwwModule {
	public GameObject[] hit;
	public GameObject[] wow;
	public Transform fxPos;
}
