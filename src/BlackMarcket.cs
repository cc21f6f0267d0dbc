using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The black market: its items (bm_data, loaded by the loading screen) and their panels.
/// </summary>
public class BlackMarcket : MonoBehaviour
{
	public enum TypeShop { Gun, Item }
	public enum Furmula { Linear, Exponential }

	public static BlackMarcket instance;
	public static List<MainItemsBM> mainItemStart = new List<MainItemsBM> ();

	// An item's panel: children "Name" and "Price" (text), and a Button.
	[SerializeField] GameObject prefabItem;

	void Awake ()
	{
		instance = this;
	}

	/// <param name="buy">Whether the item can be bought from this panel.</param>
	public void CreatePanel (BMItem item, Transform parent, bool buy)
	{
		GameObject panel = Instantiate (prefabItem, parent);
		panel.transform.Find ("Name").GetComponent<TMPro.TextMeshProUGUI> ().text = LocalizationManager.GetWord (item.nameLang);
		panel.transform.Find ("Price").GetComponent<TMPro.TextMeshProUGUI> ().text = item.priceCrypto.ToString ();
		panel.GetComponent<Button> ().interactable = buy;
	}
}
