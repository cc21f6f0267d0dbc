using UnityEngine;

/// <summary>
/// Shows the energy of the player's guards, once the upgrade tables are loaded.
/// </summary>
public class Energy : MonoBehaviour
{
	public static Energy instance;

	[SerializeField] TMPro.TextMeshProUGUI textEnergy;

	void Awake ()
	{
		instance = this;
	}

	public void _Start ()
	{
		textEnergy.text = PlayerSave.GetInt ("EnergyGuard").ToString ();
	}
}
