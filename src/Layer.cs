/// <summary>
/// The game's layer ids. ENEMY is the layer the player's look-ahead ray casts on (mask 1 << 19).
/// </summary>
public class Layer {
	public enum SceneLayer {
		ENEMY = 19
	}
}
