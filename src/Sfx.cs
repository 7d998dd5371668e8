/// <summary>
/// Sound ids for CwwSfxPool.PlayOnce, beside the raw ids the player controller passes.
/// </summary>
public enum Sfx {
	BUMPER_HIT = 0,
	DODGE = 1
}
