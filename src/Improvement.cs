using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// The upgrade tables loaded from the server, by group (keyData order).
/// </summary>
public static class Improvement
{
	public static string[] keyData = { "Hero", "Drone", "Grenade", "Player", "Enemy", "Turret", "Laser", "Camera", "Console",
		"Generator", "Energy", "ConsoleCamera", "Velcro", "bm_data" };

	public static Dictionary<string, JsonData> jdList = new Dictionary<string, JsonData> ();

	/// <summary>
	/// Keeps an upgrade table here and in ImprovementPlayer.itemData. A stat kept in the player's save
	/// (nameSave) that the save does not hold yet gets the table's start, PercentItemYes as [start, 100 - start].
	/// </summary>
	public static void AddDictionary (string key, JsonData json)
	{
		foreach (string name in json.Keys) {
			string nameSave = json[name]["nameSave"].ToString ();
			if (nameSave == "Not" || PlayerSave.GetString (nameSave) != string.Empty)
				continue;
			float start = float.Parse (json[name]["start"].ToString (), CultureInfo.InvariantCulture);
			if (nameSave == "PercentItemYes")
				PlayerSave.SetArrayFloat (nameSave, new List<float> { start, 100f - start }, false);
			else
				PlayerSave.SetFloat (nameSave, start, false);
		}
		jdList[key] = json;
		if (ImprovementPlayer.itemData == null) {
			ImprovementPlayer.itemData = new JsonData ();
			ImprovementPlayer.itemData.SetJsonType (JsonType.Object);
		}
		ImprovementPlayer.itemData[key] = json;
	}

	/// <summary>A field of an upgrade's level, 0 when absent.</summary>
	public static float GetValue (string table, string item, int level, string field)
	{
		if (!jdList.ContainsKey (table) || !jdList[table].ContainsKey (item))
			return 0;
		JsonData lvl = jdList[table][item]["lvl"];
		if (level >= lvl.Count || !lvl[level].ContainsKey (field))
			return 0;
		return float.Parse (lvl[level][field].ToString (), CultureInfo.InvariantCulture);
	}
}
