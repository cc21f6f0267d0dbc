using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen: the found notice and the camera sensitivity slider.
/// </summary>
public class LevelUI : MonoBehaviour
{
    public static LevelUI instance;
    [SerializeField] private GameObject panelFound;
    [SerializeField] private Text textFound;
    [SerializeField] private Slider sliderSensivity;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the notice of being found with the localized text of key.
    /// </summary>
    public void SetFound(string key)
    {
        textFound.text = LocalizationManager.GetWord(key);
        panelFound.SetActive(true);
    }

    public void DefaultSliderSensivity()
    {
        sliderSensivity.value = PlayerSave.GetFloat("SensivityGameCamera");
    }
}
