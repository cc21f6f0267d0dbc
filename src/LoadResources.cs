using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the downloaded asset bundles (AssetData in the data folder) that the game uses: the tutorial's
/// before the tutorial, the others later. load stays true until they are loaded.
/// </summary>
public class LoadResources : MonoBehaviour
{
	public static LoadResources instance;

	[HideInInspector] public bool load;

	public string[] assets;
	public string[] assetsTutorial;

	static List<AssetBundle> bundles = new List<AssetBundle> ();

	void Awake ()
	{
		instance = this;
	}

	public static void StartLoad ()
	{
		instance.StartCoroutine (instance._Load (PlayerSave.GetInt ("Tutorial", false) == 0 ? instance.assetsTutorial : instance.assets));
	}

	IEnumerator _Load (string[] names)
	{
		load = true;
		for (int i = 0; i < names.Length; i++) {
			yield return null;
			AssetBundle bundle = AssetBundle.LoadFromFile (Application.persistentDataPath + "/AssetData/" + names[i]);
			if (bundle != null)
				bundles.Add (bundle);
		}
		yield return null;
		load = false;
	}
}
