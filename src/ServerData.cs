using System.Collections;
using UnityEngine;

/// <summary>
/// The game's servers: the hosts come from the setting Resources/ServerData (one host a line);
/// valueHost is the one in use.
/// </summary>
public static class ServerData
{
	public static string typeHost = "http://";
	public static string[] hosts = Resources.Load<TextAsset> ("ServerData").text.Split (new char[] { '\r', '\n' },
		System.StringSplitOptions.RemoveEmptyEntries);
	public static int valueHost;
	public static bool localhost;
	public static bool debug;
	public static bool error;
	public static string secretKey = string.Empty;

	/// <summary>Pings each host, uses the first that answers (error when none does), then calls callback.</summary>
	public static void CheckPing (System.Action callback)
	{
		ValueToNull.Run (Ping (callback));
	}

	static IEnumerator Ping (System.Action callback)
	{
		error = true;
		for (int i = 0; i < hosts.Length && error; i++) {
			WWW www = new WWW (typeHost + hosts[i] + "/Replica/ping.php");
			yield return www;
			if (www.error == null) {
				valueHost = i;
				error = false;
			}
		}
		callback ();
	}
}
