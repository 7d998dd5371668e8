/// <summary>
/// Init arguments a menu scene is entered with: Pop is the plain entry the menu controller passes.
/// </summary>
public static class S {
	public const int Pop = 0;
}
