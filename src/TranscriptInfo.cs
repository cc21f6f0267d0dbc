using UnityEngine;

/// <summary>
/// Decrypting info: holds the rate of time to info, from the game's data table.
/// </summary>
public class TranscriptInfo : MonoBehaviour
{
	public static TranscriptInfo instance;

	[HideInInspector] public float courseTimeToInfo;

	void Awake ()
	{
		instance = this;
	}
}
