// The menu's alliance chat: the chat panel, the admin message form, the complaint form, the player's profile
// and alliance panels, and the message prefabs.
using NetworkAsync.Alliance;
using NetworkAsync.Chats;
using NetworkAsync.Profile;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds one Chat root holding three sibling panels: the chat panel, the admin panel with its
    /// input box, and the complaint panel with its reason form. It then puts Chat, ChatControl,
    /// UIChat and Complaint together on that root. The profile and alliance roots built after it
    /// are separate objects with one component each.
    /// </summary>
    static partial void ChatScreen()
    {
        GameObject chat = UI("Chat");
        Transform c = chat.transform;
        GameObject panel = UI("ChatPanel", c, false);
        panel.AddComponent<AnimationMenu>();
        Transform p = panel.transform;
        GameObject admin = UI("ChatAdminPanel", c, false);
        admin.AddComponent<AnimationMenu>();
        Transform box = UI("ChatAdminBox", admin.transform).transform;
        GameObject complaint = UI("ChatComplaint", c, false);
        Transform cp = complaint.transform;
        GameObject form = UI("ChatComplaintForm", cp);
        Dropdown reason = UI("ChatReason", form.transform).AddComponent<Dropdown>();
        reason.captionText = Label("ChatReasonText", reason.transform);
        // Five placeholder options, Reason 0 to Reason 4, so the dropdown's value runs from 0 to
        // 4.
        for (int i = 0; i < 5; i++) reason.options.Add(new Dropdown.OptionData("Reason " + i));
        TMPro.TMP_InputField input = TmpInput("ChatInput", p);
        GameObject next = Btn("ChatNext", p).gameObject, back = Btn("ChatBack", p).gameObject, begin = Btn("ChatBegin", p).gameObject;
        // The labels of Chat_0..Chat_9, in that order.
        string[] names = { "ChatTitle", "ChatSendLabel", "ChatInputHint", "ChatComplaintTitle", "ChatReasonLabel", "ChatCancelLabel",
            "ChatBackLabel", "ChatNextLabel", "ChatBeginLabel", "ChatAdminTitle" };
        // at[i] is the parent of names[i], so both arrays must keep the same length and order; at
        // index 2, for instance, ChatInputHint goes under the input field and becomes lang[2].
        Transform[] at = { p, p, input.transform, form.transform, form.transform, form.transform, back.transform, next.transform, begin.transform, box };
        TMPro.TextMeshProUGUI[] lang = new TMPro.TextMeshProUGUI[names.Length];
        for (int i = 0; i < names.Length; i++) lang[i] = Tmp(names[i], at[i]);
        chat.AddComponent<Chat>();
        chat.AddComponent<ChatControl>();
        // The prefab paths are the ones ChatPrefabs registers, and Resources.Load gives null for a
        // path with no registered prefab and no text file, so that registration must run first.
        // panelChat and chatPanel both get the same panel.
        Add<UIChat>(chat, "prefabMessage", Resources.Load<GameObject>("UI/Chat/Message"), "prefabMesBattle", Resources.Load<GameObject>("UI/Chat/Battle"),
            "prefabMesWarning", Resources.Load<GameObject>("UI/Chat/Warning"), "panelChat", panel, "chatPanel", panel, "imgLoad", UI("ChatLoad", p),
            "buttonAdmin", Btn("ChatAdmin", p).gameObject, "parentPanel", (RectTransform)UI("ChatContent", p).transform,
            "butNext", next, "butBack", back, "butBegin", begin, "_input", input, "inputAdmin", TmpInput("ChatAdminInput", box),
            "labelChat", Tmp("ChatLabel", p), "panelComplaint", complaint, "panelForm", form, "panelOk", UI("ChatComplaintOk", cp, false),
            "imgComplaintLoad", UI("ChatComplaintLoad", cp, false), "_dropdown", reason, "lenghtMessage", Tmp("ChatCount", p), "_lang", lang);
        chat.AddComponent<NetworkAsync.Chat.Complaint>();

        GameObject profile = UI("ProfileUI");
        GameObject profilePanel = UI("ProfilePanel", profile.transform, false);
        Add<ProfilePlayerUI>(profile, "panelProfile", profilePanel, "namePlayer", Tmp("ProfileName", profilePanel.transform));
        GameObject alliance = UI("AllianceUI");
        GameObject alliancePanel = UI("AlliancePanel", alliance.transform, false);
        Add<AllianceControll>(alliance, "panelAlliance", alliancePanel, "nameAlliance", Tmp("AllianceLabel", alliancePanel.transform));
    }

    /// <summary>
    /// Registers one factory per message kind; only the battle kind passes true, so only it gets
    /// the score bar and the two side names.
    /// </summary>
    static partial void ChatPrefabs()
    {
        EngineLoop.RegisterPrefab("UI/Chat/Message", () => ChatMessage("ChatMessage", false));
        EngineLoop.RegisterPrefab("UI/Chat/Battle", () => ChatMessage("ChatBattle", true));
        EngineLoop.RegisterPrefab("UI/Chat/Warning", () => ChatMessage("ChatWarning", false));
    }

    /// <summary>A message panel: a player's message, or a battle's names and score bar.</summary>
    static GameObject ChatMessage(string name, bool battle)
    {
        GameObject m = UI(name);
        Transform t = m.transform;
        // Every kind gets the text, the date and the system-message colour (1, 0.8, 0); the branch
        // below adds either the battle fields or the player and alliance names, never both.
        PanelMessage panel = Add<PanelMessage>(m, "message", Tmp("MesText", t), "date", Tmp("MesDate", t), "systemMessgaeColor", new Color(1f, 0.8f, 0f));
        if (battle) Wire(panel, "imgScore", Fill("MesScore", t), "nameLeft", Tmp("MesLeft", t), "nameRight", Tmp("MesRight", t));
        else Wire(panel, "namePlayer", Tmp("MesName", t), "nameAliance", Tmp("MesAlliance", t));
        return m;
    }
}
