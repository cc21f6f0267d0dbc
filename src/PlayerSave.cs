using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// The player's save: named values kept in memory and written as one JSON text to the local file
/// (PlayerSaveFile). Getters: load reads the file first if it was not read yet. Setters: save writes the file.
/// </summary>
public static class PlayerSave
{
	internal static Dictionary<string, string> values = new Dictionary<string, string> ();
	static bool loaded;

	static PlayerSave ()
	{
		// The values that setters held without writing are written when the game quits.
		Application.quitting += PlayerSaveFile.SaveFile;
	}

	public static int GetInt (string key, bool load = true)
	{
		return int.Parse (Get (key, load, "0"), CultureInfo.InvariantCulture);
	}

	public static float GetFloat (string key, bool load = true)
	{
		return float.Parse (Get (key, load, "0"), CultureInfo.InvariantCulture);
	}

	public static string GetString (string key, bool load = true)
	{
		return Get (key, load, string.Empty);
	}

	public static List<float> GetArrayFloat (string key, bool load = true)
	{
		List<float> list = new List<float> ();
		foreach (string s in Get (key, load, string.Empty).Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			list.Add (float.Parse (s, CultureInfo.InvariantCulture));
		return list;
	}

	public static void SetInt (string key, int value, bool save = true)
	{
		Set (key, value.ToString (CultureInfo.InvariantCulture), save);
	}

	public static void SetFloat (string key, float value, bool save = true)
	{
		Set (key, value.ToString ("R", CultureInfo.InvariantCulture), save);
	}

	public static void SetString (string key, string value, bool save = true)
	{
		Set (key, value, save);
	}

	public static void SetArrayFloat (string key, List<float> value, bool save = true)
	{
		List<string> list = new List<string> ();
		foreach (float f in value)
			list.Add (f.ToString ("R", CultureInfo.InvariantCulture));
		Set (key, string.Join (",", list), save);
	}

	static string Get (string key, bool load, string fallback)
	{
		if (load && !loaded)
			Load ();
		string value;
		return values.TryGetValue (key, out value) ? value : fallback;
	}

	static void Set (string key, string value, bool save)
	{
		values[key] = value;
		if (save)
			PlayerSaveFile.SaveFile ();
	}

	/// <summary>
	/// Writes the local file and, once the player has a platform id, keeps the whole save on the server
	/// with its time (DateLastSave), where a start on another device can restore it.
	/// </summary>
	public static void Save ()
	{
		if (GetString ("idPlatform", false) != string.Empty) {
			string time = System.DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			values["DateLastSave"] = time;
			WWWForm form = new WWWForm ();
			form.AddField ("idPlatform", GetString ("idPlatform", false));
			form.AddField ("Save", Text ());
			form.AddField ("Time", time);
			ValueToNull.Set (new WWW (ServerData.hosts[ServerData.valueHost] + "/Replica/Saves/setDataRestoreSave.php?", form));
		}
		PlayerSaveFile.SaveFile ();
	}

	/// <summary>Reads the local file (throws on a damaged file).</summary>
	public static void Load ()
	{
		loaded = true;
		Apply (File.Exists (PlayerSaveFile.path) ? File.ReadAllText (PlayerSaveFile.path) : "{}");
	}

	/// <summary>A new game: every value removed, in memory and in the file.</summary>
	public static void AllDelete ()
	{
		Apply ("{}");
		PlayerSaveFile.SaveFile ();
	}

	/// <summary>The whole save as JSON text.</summary>
	internal static string Text ()
	{
		return JsonMapper.ToJson (values);
	}

	/// <summary>Replaces every value with those of a save text.</summary>
	internal static void Apply (string text)
	{
		values = JsonMapper.ToObject<Dictionary<string, string>> (text);
		EncriptValue.Clear ();
	}
}
