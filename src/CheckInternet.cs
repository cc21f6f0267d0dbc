using System.Collections;
using UnityEngine;
using LitJson;

/// <summary>
/// Checks that the game's server can be reached: load while asking, then connect.
/// </summary>
public static class CheckInternet
{
	public static bool load;
	public static bool connect;

	/// <param name="_load">Keeps load set until the answer comes.</param>
	public static void Connect (bool _load)
	{
		load = _load;
		ValueToNull.Run (_Connect ());
	}

	static IEnumerator _Connect ()
	{
		WWW www = new WWW (ServerData.typeHost + ServerData.hosts[ServerData.valueHost] + "/Replica/checkConnection.php");
		yield return www;
		connect = www.error == null && JsonMapper.ToObject (www.text)["check"].ToString () == "true";
		load = false;
	}
}
