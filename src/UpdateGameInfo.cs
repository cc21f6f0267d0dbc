using UnityEngine;

/// <summary>
/// The "what is new" panel: shown once for each version of the game, closed by its button.
/// </summary>
public class UpdateGameInfo : MonoBehaviour
{
	public GameObject panel;

	public void Set ()
	{
		if (PlayerSave.GetString ("UpdateGameInfo") != Application.version) {
			PlayerSave.SetString ("UpdateGameInfo", Application.version);
			panel.SetActive (true);
		}
	}

	public void Close ()
	{
		panel.SetActive (false);
	}
}
