using UnityEngine;

/// <summary>
/// The scene's message panel: a text with an OK button, or a waiting mark while a request is on its way.
/// </summary>
public class PanelOk : MonoBehaviour
{
	public static PanelOk instance;

	[SerializeField] GameObject panel;
	[SerializeField] TMPro.TextMeshProUGUI text;
	[SerializeField] GameObject buttonOk;
	[SerializeField] GameObject imgLoad;

	void Awake ()
	{
		instance = this;
	}

	public static void Open (string _text)
	{
		Open (_text, false);
	}

	/// <param name="load">Shows the waiting mark instead of the OK button.</param>
	public static void Open (string _text, bool load)
	{
		instance.panel.SetActive (true);
		instance.text.text = _text;
		instance.buttonOk.SetActive (!load);
		instance.imgLoad.SetActive (load);
	}

	/// <summary>The OK button.</summary>
	public void Close ()
	{
		panel.SetActive (false);
	}
}
