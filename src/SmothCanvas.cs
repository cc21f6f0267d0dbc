using UnityEngine;

/// <summary>
/// The loading screen's canvas, made the current one once the start has signed in.
/// </summary>
public class SmothCanvas : MonoBehaviour
{
	public static SmothCanvas instance;

	public void SetInstance ()
	{
		instance = this;
	}
}
