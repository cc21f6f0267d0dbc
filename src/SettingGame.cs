/// <summary>
/// The device family of this build: it picks the asset bundles and is sent to the server.
/// </summary>
public static class SettingGame
{
	public static string nameDevice = "Android";
}
