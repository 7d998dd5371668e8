/// <summary>
/// The ids the login passes to Tapjoy.
/// </summary>
public static class CwwTapjoy
{
	public static string androidTapjoyId = "YOUR_TAPJOY_APP_ID";
	public static string androidTapjoySecretKey = "YOUR_TAPJOY_SECRET_KEY";
}
