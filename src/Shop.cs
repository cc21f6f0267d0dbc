/*
 * Runs the shop window from one copy that is kept across scene loads. Its static calls switch tabs
 * and refresh the Crypto and Gold labels. They all go through instance, which only the first copy
 * sets in Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public static Shop instance;
    [SerializeField] private GameObject panelShopButton = null, canvasMenu = null;
    /// <summary>
    /// Must follow the ShopPanel order, because OpenShop and ShopButtons index this array by tab
    /// number.
    /// </summary>
    public Button[] shopButtons;
    public TextMeshProUGUI[] cryptoText;
    public TextMeshProUGUI[] goldText;
    public RectTransform shopPanel;
    public RectTransform cryptoShopPanel;
    public RectTransform goldShopPanel;
    public RectTransform vipShopPanel;
    public RectTransform kitShopPanel;
    public RectTransform boxShopPanel;
    public RectTransform everyDayShop;
    /// <summary>
    /// Filled by position from keys Shop_0, Shop_1 and so on. Start also writes entries 1 to 3, so
    /// those must exist and be set.
    /// </summary>
    [SerializeField] private TextMeshProUGUI[] _lang = null;

    public enum ShopPanel { Crypto, Gold, Vip, Kit, Box, EveryDay };

    private void Awake()
    {
        // ControlGame.shop holds the kept parent. A copy that arrives with a later scene finds it
        // set and destroys its own parent.
        if (ControlGame.shop == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject.transform.parent);
            ControlGame.shop = gameObject.transform.parent.gameObject;
        }
        else
            Destroy(gameObject.transform.parent.gameObject);
    }

    private void Start()
    {
        // Null entries are skipped here but not in the next three lines.
        for(int i = 0; i < _lang.Length; i++) if(_lang[i] != null) _lang[i].text = LocalizationManager.GetWord("Shop_" + i);

        _lang[1].text = _lang[1].text.Insert(0, UI.textSprite.crypto);
        _lang[2].text = _lang[2].text.Insert(0, UI.textSprite.gold);
        _lang[3].text = _lang[3].text.Insert(0, UI.textSprite.vip);
        ActivePanel(instance.shopPanel, false);
    }

    public void _Start()
    {
        canvasMenu.SetActive(ControlGame._typeGame == ControlGame.TypeGame.Menu);
        ShopButtonTop(false);
    }

    /// <summary>
    /// Atualiza os textos da moeda Crypto na loja
    /// </summary>
    public static void GetCrypto()
    {
        // Each label shows the sprite plus the amount from EncriptValue; call this again after the
        // amount changes.
        for (int i = 0; i < instance.cryptoText.Length; i++)
            instance.cryptoText[i].text = UI.textSprite.crypto + EncriptValue.GetInt("Crypto");
    }

    /// <summary>
    /// Atualiza os textos da moeda Gold na loja
    /// </summary>
    public static void GetGold()
    {
        for (int i = 0; i < instance.goldText.Length; i++) instance.goldText[i].text = UI.textSprite.gold + EncriptValue.GetInt("Gold");
    }

    /// <summary>
    /// Muda as abas da loja e inicia a animacao.
    /// Tabs:
    /// 0. Crypto
    /// 1. Gold
    /// 2. VIP
    /// 3. Kits
    /// 4. Box
    /// 5. EveryDay
    /// </summary>
    public static void OpenShop(ShopPanel _shop)
    {
        // Only the requested tab is shown: Kit shows kitShopPanel and hides the other five.
        ActivePanel(instance.shopPanel, true);
        ActivePanel(instance.cryptoShopPanel, _shop == ShopPanel.Crypto);
        ActivePanel(instance.goldShopPanel, _shop == ShopPanel.Gold);
        ActivePanel(instance.vipShopPanel, _shop == ShopPanel.Vip);
        ActivePanel(instance.kitShopPanel, _shop == ShopPanel.Kit);
        ActivePanel(instance.boxShopPanel, _shop == ShopPanel.Box);
        ActivePanel(instance.everyDayShop, _shop == ShopPanel.EveryDay);

        for (int i = 0; i < instance.shopButtons.Length; i++) instance.shopButtons[i].interactable = true;
        // The open tab's button is disabled, and every other button is enabled.
        instance.shopButtons[(int)_shop].interactable = false;

        instance.shopPanel.gameObject.GetComponent<AnimationMenu>().Play();
    }

    /// <summary>
    /// Offsets of (0,0) restore the panel, while (30000,0) push it far along x. The panel is hidden
    /// but stays active.
    /// </summary>
    public static void ActivePanel(RectTransform panel, bool value) { panel.offsetMax = panel.offsetMin = new Vector2(value ? 0 : 30000, 0); }

    public void ShopButtonTop(bool value)
    {
        // Showing activates the panel directly, but hiding plays AnimationMenu.Close.
        if(value)
            instance.panelShopButton.SetActive(true);
        else
            instance.panelShopButton.GetComponent<AnimationMenu>().Close();
    }

    public void CloseShop()
    {
        VideoCapture.instance.PauseRecording(false);
    }

    public void ShopButtons(int num)
    {
        for (int i = 0; i < instance.shopButtons.Length; i++) instance.shopButtons[i].interactable = true;
        // A num outside 0 to 5 throws here, before OpenShop runs; 2 disables the third button and
        // opens Vip.
        instance.shopButtons[num].interactable = false;

        OpenShop((ShopPanel)num);

        AudioManager.Play("Button");
    }

    public void DisableCamera(bool value)
    {
        MainMenu.instance.DisableCamera(value);
        AudioManager.Play("Button");
    }
}
