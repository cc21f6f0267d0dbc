using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene named nameLoad from the loading screen (the component sits beside LoadGame).
/// </summary>
public class LoadScene : MonoBehaviour
{
	public static string nameLoad = string.Empty;

	/// <param name="close">Hides the loading screen once the scene is loaded.</param>
	public void Load (bool close)
	{
		StartCoroutine (_Load (close));
	}

	IEnumerator _Load (bool close)
	{
		yield return SceneManager.LoadSceneAsync (nameLoad);
		if (close)
			gameObject.SetActive (false);
	}
}
