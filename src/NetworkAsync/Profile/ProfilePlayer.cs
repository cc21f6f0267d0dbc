using UnityEngine;

namespace NetworkAsync.Profile
{
	/// <summary>
	/// Sends the player's profile values and mails to the server.
	/// </summary>
	public static class ProfilePlayer
	{
		/// <summary>Keeps a profile value on the server, for the player id (the own one when empty).</summary>
		public static void Set (string name, string value, string id = "")
		{
			WWWForm form = new WWWForm ();
			form.AddField ("NameTable", name);
			form.AddField ("Value", value);
			form.AddField ("idPlayer", id == string.Empty ? PlayerSave.GetString ("PlayerID", false) : id);
			ValueToNull.Set (new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Value/setValue.php?", form));
		}

		/// <summary>Sends a mail to the game's support; callback runs when the request has ended.</summary>
		public static void SetMail (string from, string theme, string message, System.Action callback)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("From", from);
			form.AddField ("Theme", theme);
			form.AddField ("Message", message);
			ValueToNull.Set (new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/ProfilePlayer/setMail.php?", form), callback);
		}

		/// <summary>Keeps the levels of the player's upgrade cards ("id,level;" each) as a profile value.</summary>
		public static void SetLevelCard (string levels)
		{
			Set ("LevelCard", levels);
		}
	}
}
