using UnityEngine;

/// <summary>
/// Shows the player's info that is still encrypted, once the game's data table is loaded.
/// </summary>
public class LockedInfo : MonoBehaviour
{
	public static LockedInfo instance;

	[SerializeField] TMPro.TextMeshProUGUI textInfo;

	void Awake ()
	{
		instance = this;
	}

	public void _Start ()
	{
		textInfo.text = EncriptValue.GetInt ("InfoEncript").ToString ();
	}
}
