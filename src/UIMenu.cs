using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's own UI: player name, balances, the upgrade lists and description, and the badge
/// buttons that ImprovementPlayer marks.
/// </summary>
public class UIMenu : MonoBehaviour
{
    public static UIMenu instance;

    public Text namePlayer;
    // Holds a child "ImageUpdate" (the new-message mark).
    public GameObject buttonChat;

    [SerializeField]
    private Text cryptoText;
    [SerializeField]
    private Text goldText;

    [Header("Improvement")]
    // Each badge button holds a child "ImgNew" with a child "Text".
    public GameObject buttonPlayerImprovement;
    public GameObject buttonBase;
    public GameObject buttonFurnitureBase;
    public GameObject buttonGuard;
    public GameObject[] featuresButtons;
    public GameObject[] featuresSelectPlayer;

    // Row prefab with the children "Name" and "Level" (Text) and "Fill" (Image).
    [SerializeField]
    private GameObject prefabFeatures;
    [SerializeField]
    private GameObject imgLoadImprovement;

    [Header("Description")]
    [SerializeField]
    private Text textDescription;
    [SerializeField]
    private Text textNameFeatures;
    [SerializeField]
    private Text textLevel;
    [SerializeField]
    private Text textCurrent;
    [SerializeField]
    private Text textNext;
    [SerializeField]
    private Text textPrice;
    [SerializeField]
    private Text textCard;
    [SerializeField]
    private GameObject imgCard;
    [SerializeField]
    private GameObject imgMax;
    [SerializeField]
    private Button buttonImprovement;

    private List<GameObject> rowsFeatures = new List<GameObject>();

    public class Features
    {
        public string name;
        public string level;
        public bool right;
        public float img;
    }

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        SetCrypto();
        SetGold();
        Shop.instance._Start();
        Shop.GetCrypto();
        Shop.GetGold();
        Energy.instance._Start();

        // One frame later, so UIChat.Start has taken the chat button.
        yield return null;
        if (ControlGame._typeGame != ControlGame.TypeGame.Menu)
            yield break;
        NetworkAsync.Chats.Chat.instance._Start();

        // The player's name is kept on the server (sign-up and the settings send it).
        yield return NetworkAsync.Profile.ProfilePlayerUI.instance.GetProfile(PlayerSave.GetString("PlayerID"), Settings.instance.SetName);
    }

    public void SetCrypto()
    {
        cryptoText.text = EncriptValue.GetInt("Crypto").ToString();
    }

    public void SetGold()
    {
        goldText.text = EncriptValue.GetInt("Gold").ToString();
    }

    /// <summary>
    /// Replaces the rows under parent with one row per feature; size is the panel's height.
    /// </summary>
    public void SetFeatures(Features[] features, float size, Transform parent)
    {
        for (int i = 0; i < rowsFeatures.Count; i++)
            Destroy(rowsFeatures[i]);
        rowsFeatures.Clear();

        RectTransform rect = parent.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, size);

        for (int i = 0; i < features.Length; i++)
        {
            GameObject row = Instantiate(prefabFeatures, parent);
            row.transform.Find("Name").GetComponent<Text>().text = features[i].name;
            row.transform.Find("Level").GetComponent<Text>().text = features[i].level;
            // A "right" stat shrinks as it improves, so its bar fills the other way.
            row.transform.Find("Fill").GetComponent<Image>().fillAmount = features[i].right ? 1f - features[i].img : features[i].img;
            rowsFeatures.Add(row);
        }
    }

    /// <summary>
    /// Fills the description panel; buying needs a card for the level and not the maximum.
    /// </summary>
    public void SetDescriptionImprovement(string description, int level, float max, string name, float current, float next, int price, bool card, bool isMax, int id, int levelCard, bool right)
    {
        textDescription.text = description;
        textNameFeatures.text = name;
        textLevel.text = level + " " + LocalizationManager.GetWord("Lvl");
        textCurrent.text = current + "/" + max;
        textNext.text = (right ? "-" : "+") + next;
        textPrice.text = price.ToString();
        textCard.text = PlayerSave.GetInt("Card_" + id + "_" + levelCard, false).ToString();
        imgCard.SetActive(card);
        imgMax.SetActive(isMax);
        buttonImprovement.interactable = card && !isMax;
    }

    public void ImgLoadImprovement(bool value)
    {
        imgLoadImprovement.SetActive(value);
    }
}
