using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Restores the player's save kept on the server: offered when this device has none, applied
/// right away when the server's save is newer than the device's.
/// </summary>
public class RestoreSave : MonoBehaviour
{
	public static RestoreSave instance;

	/// <summary>True while the offer waits for the user.</summary>
	[HideInInspector] public bool load;

	[SerializeField] GameObject panel;
	[SerializeField] TMPro.TextMeshProUGUI textTime;

	string save;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>Offers the server's save (kept at time) when there is one.</summary>
	public static void Check (string save, bool exists, string time)
	{
		if (!exists)
			return;
		instance.save = save;
		instance.load = true;
		instance.textTime.text = LocalizationManager.GetWord ("RestoreSave") + " " + time;
		instance.panel.SetActive (true);
	}

	/// <summary>The offer's Restore button.</summary>
	public void Restore ()
	{
		panel.SetActive (false);
		RestoreAuto (save);
	}

	/// <summary>The offer's Cancel button: the game goes on with a new player.</summary>
	public void Cancel ()
	{
		panel.SetActive (false);
		load = false;
	}

	/// <summary>Makes the save text the player's save and starts the game again with it.</summary>
	public void RestoreAuto (string _save)
	{
		PlayerSave.Apply (_save);
		PlayerSaveFile.SaveFile ();
		// This start stops here: the reloaded scene starts again with the restored save.
		LoadGame.instance.StopAllCoroutines ();
		SceneManager.LoadSceneAsync ("load");
	}
}
