/*
 * Drives the alliance chat end to end through Program's command runner against the local
 * GameServer. Each test seeds messages by posting straight to the chat endpoints with Call or
 * Post. It then starts the scene as a member of Wolves via Join, clicks through the UI with Run,
 * and checks both the spawned objects and what the server stored. Messages reads the stored rows
 * back as JSON, so a send can be checked without the UI. Seeding posts come before Join so the
 * messages already exist when the scene starts and loads them.
 */
using LitJson;
using NetworkAsync.Chats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 9: the alliance chat and complaints, for player 1001 of the alliance Wolves.</summary>
public class ChatTests : GameTest
{
    /// <summary>
    /// Saves the player id, alliance name and alliance creator before starting the scene, so the
    /// chat starts inside an alliance. With the default creator 1001 the player is the creator; any
    /// other id makes them a plain member.
    /// </summary>
    void Join(string creator = "1001")
    {
        PlayerSave.SetString("PlayerID", "1001");
        PlayerSave.SetString("AllianceName", "Wolves");
        PlayerSave.SetString("AllianceIDCreator", creator);
        Program.Start("Scene_0");
    }

    static string Call(string path, params string[] fields)
    {
        WWWForm form = new WWWForm();
        // Fields come as name/value pairs, fields[0] a name and fields[1] its value, so the array
        // needs an even length.
        for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
        // Only the first host is used, and the reply text is returned unparsed for the caller.
        return new WWW(ServerData.hosts[0] + path, form).text;
    }

    static void Post(string id, string message) { Call("/Replica/Chat/setMessage.php", "idPlayer", id, "TableName", "Wolves", "Message", message); }

    /// <summary>
    /// Reads table Wolves with Current and Max both 20 and returns only the data member of the JSON
    /// reply, which tests index as rows with message and id_player.
    /// </summary>
    static JsonData Messages() { return JsonMapper.ToObject(Call("/Replica/Chat/get.php", "TableName", "Wolves", "Current", "20", "Max", "20"))["data"]; }

    static GameObject Find(string name) { return GameObject.Find(name); }
    static string Tmp(string name) { return Find(name).GetComponent<TMPro.TMP_Text>().text; }
    /// <summary>
    /// Each shown message row is a child of ChatContent, so the child count is the number of rows
    /// on screen.
    /// </summary>
    static int Shown() { return Find("ChatContent").transform.childCount; }

    [Fact]
    public void StartShowsTheChatButtonInAnAllianceAndMarksNewMessages()
    {
        Post("2002", "hi");
        Join();
        // The wait lets the chat's start-time request finish before the button and its new-message
        // mark are checked.
        Run("wait 1.5");
        GameObject button = UIMenu.instance.buttonChat, mark = button.transform.Find("ImageUpdate").gameObject;
        Assert.True(button.activeSelf);
        Assert.True(mark.activeSelf);
        // Storing the newest text as LastMessage and restarting the chat makes it treat that
        // message as already seen, so the mark turns off.
        PlayerSave.SetString("LastMessage", "hi");
        Chat.instance._Start();
        Run("wait 1.5");
        Assert.False(mark.activeSelf);
        // With an empty alliance name the restart hides the chat button entirely.
        PlayerSave.SetString("AllianceName", "");
        Chat.instance._Start();
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void OpenShowsMessagesWithRelativeTimesAndRefreshes()
    {
        Post("2002", "hi");
        Join();
        Run("click Chat Open", "wait 1.5");
        Assert.Equal(1, Shown());
        Assert.Equal("hi", Tmp("MesText"));
        // A message posted a moment ago shows its age in seconds.
        Assert.EndsWith(" sec", Tmp("MesDate"));
        Assert.Equal("Wolves", Tmp("ChatLabel"));
        // ChatAdmin appears because Join's default creator is the player's own id.
        Assert.NotNull(Find("ChatAdmin"));
        Post("2003", "yo");
        // There is no click here: the open chat picks up the second message by refreshing on its
        // own within six seconds.
        Run("wait 6");
        Assert.Equal(2, Shown());
        Run("click Chat Close ChatPanel");
        PlayerSave.SetString("AllianceIDCreator", "2002");
        Run("click Chat Open");
        Assert.Null(Find("ChatAdmin"));
    }

    [Fact]
    public void SendMessagePostsTheTypedTextWithoutRefusedCharacters()
    {
        Join();
        Run("click Chat Open", "click Chat SendMessage");
        // Sending with the input empty posts nothing.
        Assert.Equal(0, Messages().Count);
        // The input mixes letters with * ^ ; " and :, which the send strips, leaving abcdef.
        Run("set ChatInput a*b^c;d\"e:f", "click Chat SendMessage");
        Assert.Equal("abcdef", Messages()[0]["message"].ToString());
        Assert.Equal("1001", Messages()[0]["id_player"].ToString());
        Assert.Equal("", Find("ChatInput").GetComponent<TMPro.TMP_InputField>().text);
    }

    [Fact]
    public void NextAndToBeginPageThroughMessages()
    {
        // Twenty-five messages, m0 to m24, give one full page of 20 and a second, partial page.
        for (int i = 0; i < 25; i++) Post("2002", "m" + i);
        Join();
        Run("click Chat Open", "wait 1.5");
        Assert.Equal(20, Shown());
        // The counter reads 20/25 on the first page and 25/25 on the last.
        Assert.Equal("20/25", Tmp("ChatCount"));
        Assert.NotNull(Find("ChatNext"));
        Assert.Null(Find("ChatBack"));
        Run("click Chat Next true", "wait 1.5");
        Assert.Equal(20, Shown());
        Assert.Equal("25/25", Tmp("ChatCount"));
        Assert.Equal("m19", Tmp("MesText"));
        Assert.Null(Find("ChatNext"));
        Assert.NotNull(Find("ChatBack"));
        Assert.NotNull(Find("ChatBegin"));
        Run("click Chat ToBegin", "wait 1.5");
        Assert.Equal("20/25", Tmp("ChatCount"));
        Assert.Equal("m24", Tmp("MesText"));
        Assert.NotNull(Find("ChatNext"));
        Assert.Null(Find("ChatBegin"));
    }

    [Fact]
    public void SystemBattleAndAdminMessagesShowInTheirOwnWay()
    {
        Post("2002", "*Rules");
        // The second post is sent as player 12 with a JSON body and is expected to be drawn as a
        // battle row.
        Post("12", "{\"name_1\":\"Wolves\",\"name_2\":\"Bears\",\"score_1\":\"3\",\"score_2\":\"1\",\"win\":\"true\"}");
        Join();
        // The admin text Me:e;t loses ':' and ';' to become Meet, and sending closes the admin
        // panel.
        Run("click Chat OpenAdminMessage", "set ChatAdminInput Me:e;t", "click Chat SendAdminMessage", "click Chat Open", "wait 1.5");
        Assert.Null(Find("ChatAdminPanel"));
        Assert.Equal("Meet", Find("ChatWarning(Clone)").GetComponent<PanelMessage>().message.text);
        Assert.Equal("Wolves", Tmp("MesLeft"));
        Assert.Equal("Bears", Tmp("MesRight"));
        // Scores 3 and 1 fill the score bar to 3 / (3 + 1) = 0.75.
        Assert.Equal(0.75f, Find("MesScore").GetComponent<Image>().fillAmount);
        Assert.Equal(LocalizationManager.GetWord("WinBatlleAlliance"), Find("ChatBattle(Clone)").GetComponent<PanelMessage>().message.text);
        PanelMessage system = Find("ChatMessage(Clone)").GetComponent<PanelMessage>();
        Assert.Equal("Rules", system.message.text);
        // The leading * is stripped from the text, and the row is tinted (1, 0.8, 0).
        Assert.Equal(new Color(1f, 0.8f, 0f), system.message.color);
        // Removing the admin message and waiting for a refresh leaves only the two posted rows.
        Run("click Chat OpenAdminMessage", "click Chat RemoveAdminMessage", "wait 6");
        Assert.Null(Find("ChatWarning(Clone)"));
        Assert.Equal(2, Shown());
    }

    [Fact]
    public void ComplaintsProfileAndAllianceOpenFromTheChat()
    {
        // Stores the name Bob for player 2002, so the profile opened from their message shows it.
        Call("/Replica/Value/setValue.php", "idPlayer", "2002", "NameTable", "Name", "Value", "Bob");
        Post("2002", "rude");
        Join();
        Run("click Chat Open", "wait 1.5", "click ChatMessage(Clone) ComplaintPlayer");
        Assert.NotNull(Find("ChatComplaintForm"));
        // Reason 2 is mailed as the localized Chat_dd_2 text, with the reported id as the theme.
        Run("set ChatReason 2", "click Chat SendComplaint");
        Assert.Null(Find("ChatComplaintForm"));
        // The newest mail is the last one in the server's list.
        var mail = server.mails[server.mails.Count - 1];
        Assert.Equal("2002", mail["Theme"]);
        Assert.Equal(LocalizationManager.GetWord("Chat_dd_2"), mail["Message"]);
        Assert.Contains(LocalizationManager.GetWord("ThankYou"), Program.Show());
        // A direct complaint call lands in the server's complaints list and, after a short wait,
        // shows ChatComplaintOk.
        NetworkAsync.Chat.Complaint.SetMessage("2002", "spam");
        Run("wait 0.1");
        Assert.Equal("spam", server.complaints[0]["Message"]);
        Assert.NotNull(Find("ChatComplaintOk"));
        Run("click ChatMessage(Clone) ProfilePlayer", "wait 0.1", "click Chat OpenInfoAlliance");
        Assert.Equal("Bob", Tmp("ProfileName"));
        Assert.Equal("Wolves", Tmp("AllianceLabel"));
    }
}
