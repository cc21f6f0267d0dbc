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
    static string Panel(string key) { return "PanelText: \"" + LocalizationManager.GetWord(key); }
    static string Message(string key) { return "MessageText: \"" + LocalizationManager.GetWord(key); }
    static bool Active(string name) { return GameObject.Find(name) != null; }

    // A form posted to the server stand-in, as another device or the server's admin would.
    void Post(string path, params string[] fields)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < fields.Length; i += 2)
            form.AddField(fields[i], fields[i + 1]);
        Assert.Null(new WWW("localhost:" + server.Port + path, form).error);
    }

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
        Run("wait 5");
        Assert.True(ImprovementPlayer.itemData["Player"].ContainsKey("Hack"));
        Assert.True(Active("PanelStory"));
        Assert.True(BlackMarcket.mainItemStart.Count > 0);
        Assert.Equal(300, (int)Improvement.jd2["TimeWaitAds"]);
        Assert.Equal(1, ZPlayerPrefs.GetInt("version_Hero"));
        Run("wait 5");
        Assert.Equal("load", Scene());
        Run("click Story Next", "wait 3");
        Assert.Equal("Tutorial_new", Scene());

        // The next start, with unchanged versions, reads the cached tables.
        Returning();
        ZPlayerPrefs.SetString("json_Hero", "{\"Cached\": {}}");
        ZPlayerPrefs.Save();
        LoadGame.loadJson = false;
        Program.Start();
        Run("wait 2");
        Assert.True(Improvement.jdList["Hero"].ContainsKey("Cached"));
    }
}
