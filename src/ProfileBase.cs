/// <summary>
/// The base being played: whose base it is (by the game mode) and its save, fetched by the loading screen.
/// </summary>
public static class ProfileBase
{
	public static string idEnemy = string.Empty;
	public static string idTestBase = string.Empty;
	public static string idWatchBase = string.Empty;
	public static int crypto;
	public static int info;
	public static byte[] cloudData;
}
