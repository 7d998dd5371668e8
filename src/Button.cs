using UnityEngine;

/// <summary>
/// An in-race HUD button: a CwwButton that knows the player it acts on and whether the HUD shows it.
/// </summary>
public class Button : CwwButton {
	public CwwPlrCtrl _player;
	public bool _isActive;
}
