/*
 * Runs the loading scene's start against the local GameServer and follows each branch it can take:
 * a new player, a returning player, start errors, lost connection, save restore, promo codes, the
 * privacy panel and a failed scene load. Tests set saved keys and server values first, then call
 * Program.Start. They advance time with waits and compare the active scene and the panels that
 * Program.Show lists. Several tests start the program more than once, and keys saved before a
 * later start carry into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Issue 3: the loading screen's start against the server stand-in.</summary>
public class LoadTests : GameTest
{
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Panel and Message build the opening of a rendered text line for a localized key, for use in
    /// Contains checks.
    /// </summary>
    static string Panel(string key) { return "PanelText: \"" + LocalizationManager.GetWord(key); }
    static string Message(string key) { return "MessageText: \"" + LocalizationManager.GetWord(key); }
    static bool Active(string name) { return GameObject.Find(name) != null; }

    // A form posted to the server stand-in, as another device or the server's admin would.
    void Post(string path, params string[] fields)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < fields.Length; i += 2)
            form.AddField(fields[i], fields[i + 1]);
        // A failed request fails the test at once, rather than leaving a later check to fail for
        // an unclear reason.
        Assert.Null(new WWW("localhost:" + server.Port + path, form).error);
    }

    void Value(string id, string name, string value)
    {
        Post("/Replica/Value/setValue.php", "idPlayer", id, "NameTable", name, "Value", value);
    }

    /// <summary>
    /// A returning player has an id, a finished tutorial and a saved scene value.
    /// </summary>
    static void Returning()
    {
        PlayerSave.SetString("PlayerID", "1000");
        PlayerSave.SetInt("Tutorial", 1);
        PlayerSave.SetInt("SceneGamePlayer", 2);
    }

    [Fact]
    public void NewPlayerLoadsTablesThenStoryThenTutorial()
    {
        Program.Start();
        // A first start loads the item tables, market items, feature values and version, then
        // shows the story panel.
        Run("wait 5");
        Assert.True(ImprovementPlayer.itemData["Player"].ContainsKey("Hack"));
        Assert.True(Active("PanelStory"));
        Assert.True(BlackMarcket.mainItemStart.Count > 0);
        Assert.Equal(300, (int)ImprovementPlayer.dataFeatures["TimeWaitAds"]);
        Assert.Equal(1, ZPlayerPrefs.GetInt("version_Hero"));
        Run("wait 5");
        Assert.Equal("load", Scene());
        // Finishing the story sends a new player to the tutorial scene.
        Run("click Story Next", "wait 3");
        Assert.Equal("Tutorial_new", Scene());

        // The next start, with unchanged versions, reads the cached tables.
        Returning();
        // Seeds a cached Hero table with a marker key; if the next start still holds Cached, it
        // read the cache and not the server.
        ZPlayerPrefs.SetString("json_Hero", "{\"Cached\": {\"nameSave\": \"Not\", \"start\": 0}}");
        ZPlayerPrefs.Save();
        // loadJson is cleared so the next start loads the tables again.
        LoadGame.loadJson = false;
        Program.Start();
        Run("wait 2");
        Assert.True(Improvement.jdList["Hero"].ContainsKey("Cached"));
    }

    [Fact]
    public void ReturningPlayerGetsTheBaseSaveAndTheMenuScene()
    {
        Returning();
        PlayerSave.SetInt("PanelBeta", 1);
        PlayerSave.SetInt("LoadBaseStart", 1);
        // The server holds a base save for player 1000, which the start downloads into cloudData.
        Post("/Replica/Saves/setBaseNew.php", "idPlayer", "1000", "Data", "{\"rooms\":[]}");
        Program.Start();
        Run("wait 5");
        // The update panel keeps the start in the load scene until it is closed.
        Assert.True(Active("UpdatePanel"));
        Assert.Equal("load", Scene());
        Run("click UpdateInfo Close", "wait 2");
        Assert.NotEmpty(ServerData.secretKey);
        Assert.Equal("{\"rooms\":[]}", Encoding.UTF8.GetString(ProfileBase.cloudData));
        Assert.Equal("Scene_2", Scene());

        // The own base is asked again for the same id: while it has no data, then after a network error.
        ProfileBase.idEnemy = "2000";
        ProfileBase.cloudData = null;
        Post("/Replica/Saves/setBaseNew.php", "idPlayer", "2000", "Data", "{\"enemy\":1}");
        Post("/Replica/Saves/setBaseNew.php", "idPlayer", "1000", "Data", "");
        PlayerSave.SetInt("new_map_save", 1);
        Program.Start();
        // Waits up to 10 s, in steps of 0.1 s, until any base data has arrived.
        for (int i = 0; i < 100 && ProfileBase.cloudData == null; i++) Run("wait 0.1");
        // Pointing at a port that refuses makes the next retry fail with a network error.
        ServerData.hosts = new[] { "localhost:1" };
        Run("wait 2.1");
        ServerData.hosts = new[] { "localhost:" + server.Port };
        // Back on the server's port and with data in place, the next retry delivers it.
        Post("/Replica/Saves/setBaseNew.php", "idPlayer", "1000", "Data", "{\"rooms\":[1]}");
        Run("wait 2.1");
        Assert.Equal("{\"rooms\":[1]}", Encoding.UTF8.GetString(ProfileBase.cloudData));
    }

    [Fact]
    public void StartErrorsOpenTheirPanel()
    {
        // A refused connection at start shows the server-repair panel with a quit button.
        ServerData.hosts = new[] { "localhost:1" };
        Program.Start();
        Run("wait 1");
        Assert.Contains(Panel("ServerRepair"), Program.Show());
        Assert.True(Active("ButtonQuit"));

        ServerData.hosts = new[] { "localhost:" + server.Port };
        Returning();
        Value("server", "Version", "2.0");
        // A newer next version on the server opens the release panel with an update button.
        Value("server", "NextVersion", "2.1");
        Program.Start();
        Run("wait 5");
        Assert.Contains(Panel("NewRealise"), Program.Show());
        Assert.True(Active("ButtonUpdate"));

        Value("server", "Version", "1.0");
        // A banned id opens the banned panel once the update info is closed.
        Value("1000", "Ban", "true");
        Program.Start();
        Run("wait 2", "click UpdateInfo Close", "wait 1");
        Assert.Contains(Panel("YourBanned"), Program.Show());

        Value("1000", "Ban", "false");
        Value("1000", "status", "true");
        // Marked online from another device, the start stops in the load scene.
        Value("1000", "device_id", "other-device");
        Program.Start();
        Run("wait 3");
        Assert.Contains(Panel("YourOnline"), Program.Show());
        Assert.Equal("load", Scene());
    }

    [Fact]
    public void NoConnectionThenTryAgainGoesOn()
    {
        ServerData.secretKey = "known";
        ServerData.hosts = new[] { "localhost:1" };
        Program.Start();
        Run("wait 1");
        Assert.Contains(Panel("NotConnection"), Program.Show());
        Assert.True(Active("ButtonRestart"));
        ServerData.hosts = new[] { "localhost:" + server.Port };
        // The versions file fails once: the start is tried again.
        string versions = Path.Combine(AppContext.BaseDirectory, "data/common/Json/version.txt");
        // Moving the versions file away makes the retried start fail once, and finally moves it
        // back even if the run throws, since other tests read it.
        File.Move(versions, versions + ".off");
        try { Run("click LoadGame RestartInternet", "wait 2"); }
        finally { File.Move(versions + ".off", versions); }
        Run("wait 5");
        Assert.True(Active("PanelStory"));
    }

    [Fact]
    public void RestoreOffersTheServerSaveOrAppliesANewerOne()
    {
        Returning();
        // idPlatform ties the save to this device's account, and Save records the DateLastSave
        // that the restore offer repeats.
        PlayerSave.SetString("idPlatform", SettingGame.nameDevice + SystemInfo.deviceUniqueIdentifier);
        PlayerSave.SetInt("Level", 7);
        PlayerSave.Save();
        string time = PlayerSave.GetString("DateLastSave");
        // A new device: no save, signed in with the same account.
        PlayerSave.AllDelete();
        Program.Start();
        Run("wait 2");
        Assert.Contains("RestoreText: \"" + LocalizationManager.GetWord("RestoreSave") + " " + time, Program.Show());
        // Restore brings back the saved id and level 7.
        Run("click Restore Restore", "wait 1");
        Assert.Equal("1000", PlayerSave.GetString("PlayerID"));
        Assert.Equal(7, PlayerSave.GetInt("Level"));
        Run("wait 5");
        Assert.Equal("Scene_2", Scene());

        // This device's save is older than the server's: the server's is applied.
        PlayerSave.SetInt("Level", 1);
        // An older local date makes the start take the server's save, bringing the level back to
        // 7.
        PlayerSave.SetString("DateLastSave", "older");
        PlayerSave.SetInt("LoadBaseStart", 1);
        // firstStart is set again so the second start checks saves as a first start would.
        LoadGame.firstStart = true;
        Program.Start();
        Run("wait 2");
        Assert.Equal(7, PlayerSave.GetInt("Level"));
    }

    [Fact]
    public void PromoCodeShowsTheServersAnswer()
    {
        Returning();
        Program.Start();
        // An unknown code shows PromoFalse and keeps the code panel open in the load scene.
        Run("wait 2", "set InputCode NOPE", "click LoadGame SentCode");
        Assert.Contains(Message("PromoFalse"), Program.Show());
        Run("wait 5");
        Assert.True(Active("PanelEnterCode"));
        Assert.Equal("load", Scene());
        Run("set InputCode WELCOME", "click LoadGame SentCode");
        // A known code shows its reward and closes the panel, after which the start goes on.
        Assert.Contains(Message("PromoTrue") + "  *z*  100", Program.Show());
        Assert.False(Active("PanelEnterCode"));
        Run("wait 2");
        Assert.Equal("Scene_2", Scene());

        Program.Start();
        ServerData.hosts = new[] { "localhost:1" };
        // With the host unreachable the send reports a purchase error; resending once the host is
        // back shows PromoAdded.
        Run("wait 1", "set InputCode WELCOME", "click LoadGame SentCode");
        Assert.Contains(Message("ErrorPurchase"), Program.Show());
        ServerData.hosts = new[] { "localhost:" + server.Port };
        Run("click LoadGame SentCode");
        Assert.Contains(Message("PromoAdded"), Program.Show());
    }

    [Fact]
    public void PrivacyPanelHoldsTheStartUntilAccepted()
    {
        // Remote settings that turn the privacy panel on keep its OK button off until the toggle
        // is set.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "remote-settings.json"), "{\"Active_Privacy_Panel\": true}");
        Program.Start();
        Run("wait 5");
        Assert.Contains("PrivacyOk: button (off)", Program.Show());
        Assert.False(Active("PanelStory"));
        Run("set PrivacyToggle true");
        Assert.Contains("PrivacyOk: button" + Environment.NewLine, Program.Show());
        Run("click LoadGame AcceptOk", "wait 5");
        Assert.True(Active("PanelStory"));
    }

    [Fact]
    public void FailedSceneButtonsReportOpenQuitAndGoToMenu()
    {
        Returning();
        PlayerSave.SetInt("new_map_save", 1);
        ControlGame._typeGame = ControlGame.TypeGame.Game;
        ProfileBase.idEnemy = "2000";
        Program.Start();
        // The game type and an enemy id make the start try to load the game scene, and 20 s lets
        // it reach the error panel.
        Run("wait 20");
        string shown = Program.Show();
        Assert.Contains(Panel("ErrorLoadScene"), shown);
        Assert.Contains("ButtonMenu: button", shown);
        Run("click LoadGame SendReport", "wait 0.1");
        // The report is mailed from the player id and carries the load log.
        Assert.Equal("1000", server.mails.Last()["From"]);
        Assert.Contains("Asset bundle start", server.mails.Last()["Message"]);
        Assert.True(Active("LogSent"));

        // Console output is captured to check the opened addresses and the quit call, then
        // restored.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Run("click LoadGame UpdateGame", "click LoadGame OpenSite", "click LoadGame OpenUrl https://studio.example/privacy", "click LoadGame Quit");
        Console.SetOut(console);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.studio.game", output.ToString());
        Assert.Contains("OpenURL: http://studio.example", output.ToString());
        Assert.Contains("OpenURL: https://studio.example/privacy", output.ToString());
        Assert.Contains("Application quit", output.ToString());

        // MainMenu goes back to Scene_2 and sets the game type back to Menu.
        Run("click LoadGame MainMenu", "wait 2", "click UpdateInfo Close", "wait 2");
        Assert.Equal("Scene_2", Scene());
        Assert.Equal(ControlGame.TypeGame.Menu, ControlGame._typeGame);
    }
}
