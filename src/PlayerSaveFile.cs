using System.IO;
using UnityEngine;

/// <summary>
/// The local file of the player's save, in the data folder.
/// </summary>
public static class PlayerSaveFile
{
	public static string path
	{
		get { return Application.persistentDataPath + "/PlayerSave.txt"; }
	}

	public static void SaveFile ()
	{
		File.WriteAllText (path, PlayerSave.Text ());
	}
}
