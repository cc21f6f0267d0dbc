// The menu of the base scenes: UIMenu with the energy, the main menu's camera, the settings panel,
// the shop (kept across scenes), the info button and the OK panel.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    // The menu's UIMenu; Upgrades() wires its upgrade part.
    static UIMenu uiMenu;

    /// <summary>
    /// Builds the menu's UIMenu and energy, then the menu camera for MainMenu, then the settings
    /// panel and the shop canvas. Last comes its own PanelOk, wired with the same four fields as
    /// the loading scene's message panel.
    /// </summary>
    static partial void Menu()
    {
        GameObject menu = UI("UIMenu");
        GameObject chat = Btn("ButtonChat", menu.transform).gameObject;
        // ImageUpdate is a child of the chat button, so it moves with that button and is inactive
        // whenever the button is.
        UI("ImageUpdate", chat.transform, false);
        uiMenu = Add<UIMenu>(menu, "namePlayer", Label("NamePlayer", menu.transform), "buttonChat", chat,
            "cryptoText", Label("MenuCrypto", menu.transform), "goldText", Label("MenuGold", menu.transform));
        Add<Energy>(menu, "textEnergy", Tmp("MenuEnergy", menu.transform));
        Add<ButtonInfo>(Btn("ButtonInfo", menu.transform).gameObject);

        GameObject cam = Obj("MenuCamera");
        cam.AddComponent<Camera>();
        Add<MainMenu>(Obj("MainMenu"), "menuCamera", cam);

        SettingsPanel();
        ShopCanvas();

        GameObject ok = UI("PanelOk");
        GameObject panel = UI("PanelOkWindow", ok.transform, false);
        Add<PanelOk>(ok, "panel", panel, "text", Tmp("PanelOkText", panel.transform),
            "buttonOk", Btn("PanelOkButton", panel.transform).gameObject, "imgLoad", UI("PanelOkLoad", panel.transform));
    }

    static void SettingsPanel()
    {
        GameObject go = UI("Settings");
        Transform p = go.transform;
        // One mixer; each group's volume is its exposed parameter, in decibels.
        AudioMixer mixer = new AudioMixer { name = "Master" };
        // The three groups share one mixer, so a volume written through any group's audioMixer
        // lands in the same store. The callbacks read Settings.instance only when a control
        // changes, not while this runs, so instance must be set by then. The start values of -10,
        // -10 and -20 dB lie inside the sliders' -80 to 0 range.
        Add<Settings>(go, "textId", Label("TextId", p), "textVersion", Label("TextVersion", p),
            "inputName", Input("InputName", p),
            "soundGroup", new AudioMixerGroup { name = "Sound", audioMixer = mixer },
            "effectGroup", new AudioMixerGroup { name = "Effect", audioMixer = mixer },
            "musicGroup", new AudioMixerGroup { name = "Music", audioMixer = mixer },
            "soundSlider", Volume("SoundSlider", p, -10f, () => Settings.instance.VolumeSound()),
            "effectSlider", Volume("EffectSlider", p, -10f, () => Settings.instance.VolumeEffect()),
            "musicSlider", Volume("MusicSlider", p, -20f, () => Settings.instance.VolumeMusic()),
            "_fps", Check("Fps", p, () => Settings.instance.SetFps()),
            "notification", Check("Notification", p, () => Settings.instance.SetNotification()),
            "notInfo", Check("NotificationInfo", p, () => Settings.instance.SetNotificationInfo()));
    }

    /// <summary>
    /// Makes a slider over -80 to 0 dB. The value is set before the listener is added, so the start
    /// value calls nothing. The listener drops v, so the callback must read the slider itself.
    /// </summary>
    static Slider Volume(string name, Transform parent, float value, UnityEngine.Events.UnityAction changed)
    {
        Slider s = UI(name, parent).AddComponent<Slider>();
        s.minValue = -80f;
        s.maxValue = 0f;
        s.value = value;
        s.onValueChanged.AddListener(v => changed());
        return s;
    }

    static Toggle Check(string name, Transform parent, UnityEngine.Events.UnityAction changed)
    {
        Toggle t = UI(name, parent).AddComponent<Toggle>();
        // As in Volume, the new state v is dropped, and the callback must read the toggle itself.
        t.onValueChanged.AddListener(v => changed());
        return t;
    }

    /// <summary>
    /// Builds the shop root with the menu's top bar and the shop panel, and makes each tab a button
    /// and a content panel at the same index. It then wires them into a Shop on a separate child.
    /// </summary>
    static void ShopCanvas()
    {
        GameObject root = UI("CanvasShop");
        // The menu's top bar (balances, the shop's top button), shown only in the menu.
        GameObject top = UI("CanvasMenu", root.transform);
        GameObject topButton = UI("PanelShopButton", top.transform);
        topButton.AddComponent<AnimationMenu>();
        Btn("ShopButtonTop", topButton.transform);

        GameObject panel = UI("ShopPanel", root.transform, false);
        panel.AddComponent<Animator>();
        panel.AddComponent<AnimationMenu>();
        // This order fixes the indices used below: panels[0] is Crypto and panels[5] is EveryDay,
        // and the buttons match.
        string[] tabs = { "Crypto", "Gold", "Vip", "Kit", "Box", "EveryDay" };
        Button[] buttons = new Button[tabs.Length];
        RectTransform[] panels = new RectTransform[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            buttons[i] = Btn("Tab" + tabs[i], panel.transform);
            panels[i] = (RectTransform)UI("Shop" + tabs[i], panel.transform).transform;
        }
        // The words Shop_0..5: the title, the crypto, gold and VIP tabs, buy and close.
        TextMeshProUGUI[] lang = { Tmp("ShopTitle", panel.transform), Tmp("TabCryptoLabel", buttons[0].transform),
            Tmp("TabGoldLabel", buttons[1].transform), Tmp("TabVipLabel", buttons[2].transform),
            Tmp("ShopBuyLabel", Btn("ShopBuy", panels[0]).transform), Tmp("ShopCloseLabel", Btn("ShopClose", panel.transform).transform) };
        // Only the first three tabs get labels, and ShopBuy lives inside the crypto panel.
        // cryptoText and goldText each hold two texts, the top bar's and the panel's.
        Add<Shop>(UI("Shop", root.transform), "panelShopButton", topButton, "canvasMenu", top,
            "shopButtons", buttons, "_lang", lang,
            "cryptoText", new[] { Tmp("TopCrypto", top.transform), Tmp("ShopCryptoText", panel.transform) },
            "goldText", new[] { Tmp("TopGold", top.transform), Tmp("ShopGoldText", panel.transform) },
            "shopPanel", (RectTransform)panel.transform, "cryptoShopPanel", panels[0], "goldShopPanel", panels[1],
            "vipShopPanel", panels[2], "kitShopPanel", panels[3], "boxShopPanel", panels[4], "everyDayShop", panels[5]);
    }

    /// <summary>
    /// The factory builds a fresh row with a name label, a level label and a fill each time it is
    /// called.
    /// </summary>
    static partial void MenuPrefabs()
    {
        // UIMenu's upgrade row.
        EngineLoop.RegisterPrefab("UI/FeaturesRow", () =>
        {
            GameObject row = UI("FeaturesRow");
            Label("Name", row.transform);
            Label("Level", row.transform);
            Fill("Fill", row.transform);
            return row;
        });
    }
}
