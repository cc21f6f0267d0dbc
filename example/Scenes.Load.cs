// The loading scene (load): LoadGame's canvas, kept across scenes, with its message panel and buttons,
// the story, privacy, promo-code, restore, what's-new and OK panels, and the components the start needs.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the whole loading canvas and hands its pieces to LoadGame in one Add call, so every
    /// object LoadGame names must exist before that call. The privacy toggle and the code field are
    /// hooked to loadGame only afterwards, since their listeners need it.
    /// </summary>
    static partial void Load()
    {
        Sounds("Button");
        GameObject canvas = UI("LoadGame");
        Transform t = canvas.transform;
        // textLang: the texts LoadGame_0..13, in this order.
        TextMeshProUGUI[] lang = new TextMeshProUGUI[14];
        lang[0] = Tmp("Title", t);

        // The message panel: buttons 0 OK, 1 Try again, 2 Update, 3 Quit, 4 the failed scene's (report, menu).
        GameObject panel = UI("Panel", t, false);
        lang[1] = Tmp("PanelTitle", panel.transform);
        // Five slots for four names: the loop fills 0 to 3, and slot 4 takes the ButtonsLog group
        // rather than a single button.
        GameObject[] buttons = new GameObject[5];
        string[] names = { "ButtonClose", "ButtonRestart", "ButtonUpdate", "ButtonQuit" };
        for (int i = 0; i < names.Length; i++)
        {
            buttons[i] = Btn(names[i], panel.transform, false).gameObject;
            // Button i's label becomes lang[i + 2], so ButtonClose to ButtonQuit take slots 2 to
            // 5, after Title and PanelTitle at 0 and 1.
            lang[i + 2] = Tmp("Label", buttons[i].transform);
        }
        buttons[4] = UI("ButtonsLog", panel.transform, false);
        Transform log = buttons[4].transform;
        GameObject butMenu = Btn("ButtonMenu", log, false).gameObject;
        // The menu and log labels take slots 6 and 7. Slots follow textLang's order, not build
        // order, so the story button's label, built next, is 13, and the later panels fill 8 to
        // 12; all 14 slots end up set.
        lang[6] = Tmp("Label", butMenu.transform);
        GameObject butLog = Btn("ButtonLog", log, false).gameObject;
        lang[7] = Tmp("Label", butLog.transform);

        GameObject logo = UI("Logo", t);
        Btn("ButtonSite", logo.transform);

        GameObject story = UI("PanelStory", t, false);
        GameObject storyText = UI("Story", story.transform);
        // The TextEffect sits on Story, but the text it drives is StoryText, a sibling under the
        // story panel.
        TextEffect effect = Add<TextEffect>(storyText, "text", Tmp("StoryText", story.transform));
        lang[13] = Tmp("Label", Btn("StoryNext", story.transform).transform);

        // Privacy: the toggle enables the OK button.
        GameObject privacy = UI("PanelPrivacy", t, false);
        lang[8] = Tmp("PrivacyTitle", privacy.transform);
        Toggle accept = UI("PrivacyToggle", privacy.transform).AddComponent<Toggle>();
        lang[9] = Tmp("Label", accept.transform);
        Btn("PrivacyLink", privacy.transform);
        Button privacyOk = Btn("PrivacyOk", privacy.transform);
        privacyOk.interactable = false;

        GameObject code = UI("PanelEnterCode", t, false);
        lang[10] = Tmp("CodeTitle", code.transform);
        TMP_InputField input = TmpInput("InputCode", code.transform);
        lang[11] = Tmp("Label", Btn("SendCode", code.transform).transform);
        lang[12] = Tmp("Label", Btn("SkipCode", code.transform).transform);

        GameObject restore = UI("Restore", t);
        GameObject restorePanel = UI("RestorePanel", restore.transform, false);
        Add<RestoreSave>(restore, "panel", restorePanel, "textTime", Tmp("RestoreText", restorePanel.transform));
        Btn("RestoreYes", restorePanel.transform);
        Btn("RestoreNo", restorePanel.transform);

        GameObject ok = UI("Message", t);
        GameObject okPanel = UI("MessagePanel", ok.transform, false);
        Add<PanelOk>(ok, "panel", okPanel, "text", Tmp("MessageText", okPanel.transform),
            "buttonOk", Btn("MessageOk", okPanel.transform).gameObject, "imgLoad", UI("MessageLoad", okPanel.transform));

        GameObject update = UI("UpdateInfo", t);
        UpdateGameInfo info = Add<UpdateGameInfo>(update, "panel", UI("UpdatePanel", update.transform, false));
        // Reads info.panel back, so it relies on Add having just set that field to UpdatePanel.
        Tmp("UpdateText", info.panel.transform, "What is new in this version");

        GameObject anim = UI("LoadAnim", t);
        // The lang and buttons arrays are handed over whole, so their slot order is what LoadGame
        // indexes; the Animator and the Image share the LoadAnim object.
        LoadGame loadGame = Add<LoadGame>(canvas, "panelBeta", UI("PanelBeta", t, false), "panelBetwenLevel", UI("PanelBetwenLevel", t),
            "versionGame", Tmp("Version", t), "textId", Tmp("LoadId", t),
            "panel", panel, "panelText", Tmp("PanelText", panel.transform), "panelLabel", Tmp("PanelLabel", panel.transform),
            "buttonPanel", buttons, "textLang", lang, "panelLogo", logo, "imgLoad", UI("ImgLoad", t),
            "panelStory", story, "story", effect, "textHelp", Tmp("Help", t),
            "_animLoad", anim.AddComponent<Animator>(), "spriteLoad", anim.AddComponent<Image>(),
            "butLog", butLog, "imgLoadLog", UI("LogSending", log, false), "okLog", UI("LogSent", log, false), "butMenu", butMenu,
            "buttonOkPrivacy", privacyOk, "panelPrivacy", privacy, "updateGameInfo", info,
            "imgProgress", Fill("Progress", t), "textProgress", Tmp("ProgressText", t),
            "panelEnterCode", code, "inputCode", input,
            "updateAndroid", "https://play.google.com/store/apps/details?id=com.studio.game");
        // Both listeners ignore the new value: Accept gets the toggle itself, and ChangeCode gets
        // nothing, so the typed text is dropped.
        accept.onValueChanged.AddListener(v => loadGame.Accept(accept));
        input.onValueChanged.AddListener(s => loadGame.ChangeCode());

        // Both lists name the same single bundle file.
        Add<LoadResources>(canvas, "assets", new[] { "load_game_img.is" }, "assetsTutorial", new[] { "load_game_img.is" });
        // The components below are added with no fields set.
        canvas.AddComponent<LoadScene>();
        canvas.AddComponent<SmothCanvas>();
        canvas.AddComponent<ReferralEnterCode>();
        canvas.AddComponent<VideoCapture>();
        canvas.AddComponent<Purhaser>();
        canvas.AddComponent<TranscriptInfo>();
    }
}
