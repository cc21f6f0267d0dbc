using System.Collections.Generic;
using System.Linq;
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
	// A level's panel (BMPanelLevel), one under content for each unlock level of the items.
	[SerializeField] GameObject prefabLevel;
	[SerializeField] Transform content;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>Shows the loaded items in one panel per unlock level, in level order.</summary>
	public void Open ()
	{
		for (int i = content.childCount - 1; i >= 0; i--)
			Destroy (content.GetChild (i).gameObject);
		List<BMItem> items = mainItemStart.SelectMany (main => main.items).ToList ();
		foreach (int level in items.Select (item => item.unlockedLevel).Distinct ().OrderBy (level => level))
			Instantiate (prefabLevel, content).GetComponent<BMPanelLevel> ().Set (items.FindAll (item => item.unlockedLevel == level), level);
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
