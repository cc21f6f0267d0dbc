using UnityEngine;

/// <summary>
/// The story panel's text, typed out letter by letter; isPaused holds the game until the user goes on (Next).
/// </summary>
public class TextEffect : MonoBehaviour
{
	public bool isPaused;

	[SerializeField] TMPro.TextMeshProUGUI text;
	[SerializeField] float speed = 40f; // letters a second

	string story;
	float letters;

	void OnEnable ()
	{
		story = LocalizationManager.GetWord ("Story");
		letters = 0f;
	}

	void Update ()
	{
		letters += Time.deltaTime * speed;
		text.text = story.Substring (0, (int)Mathf.Min (story.Length, letters));
	}

	/// <summary>The panel's Next button.</summary>
	public void Next ()
	{
		isPaused = false;
	}
}
