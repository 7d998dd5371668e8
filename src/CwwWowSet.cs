using UnityEngine;

/// <summary>
/// The combo voices: wow clips in sets of three, and huh clips that close a combo.
/// </summary>
public class CwwWowSet : MonoBehaviour {
	public VoicesObject[] wow;
	public VoicesObject[] huh;
}
