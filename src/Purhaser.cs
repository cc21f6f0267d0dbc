using UnityEngine;

/// <summary>
/// Purchases: holds the rate of gold to waiting time, from the game's data table.
/// </summary>
public class Purhaser : MonoBehaviour
{
	public static Purhaser instance;

	[HideInInspector] public int courceGoldToTime;

	void Awake ()
	{
		instance = this;
	}
}
