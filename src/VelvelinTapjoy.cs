using UnityEngine;

/// <summary>
/// The shop's Tapjoy button: shows Tapjoy's offer wall.
/// </summary>
public class VelvelinTapjoy : MonoBehaviour {
	public void ShowOffer() {
		TapjoyAndroid.showOffers();
	}
}
