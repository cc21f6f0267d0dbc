/*
 * Plays the upgrade screen as the menu and checks its rows, its description panel, buying with
 * crypto and cards, the new-card badges and the static table readers. Before Program.Start, the
 * constructor loads every table named in Improvement.keyData except bm_data, plus data.json as the
 * feature data, from data/common/Json beside the test binaries, so the screen has its tables when
 * the scene starts. Player 1234 is set so purchases go out under that id. Kept and Profile read
 * back, by reflection on private fields, what the server object holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 7: the upgrade screen, played as the menu with the server stand-in's upgrade tables.</summary>
public class UpgradeTests : GameTest
{
    public UpgradeTests()
    {
        // The tables, as the loading screen stores what the server sends.
        string dir = Path.Combine(AppContext.BaseDirectory, "data", "common", "Json");
        // Any other key without a json file makes File.ReadAllText throw, which fails every test
        // in the class.
        foreach (string key in Improvement.keyData)
            if (key != "bm_data")
                Improvement.AddDictionary(key, JsonMapper.ToObject(File.ReadAllText(Path.Combine(dir, key + ".json"))));
        ImprovementPlayer.dataFeatures = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dir, "data.json")));
        ControlGame._typeGame = ControlGame.TypeGame.Menu;
        Program.Start("Scene_0");
        PlayerSave.SetString("PlayerID", "1234");
    }

    // What the server stand-in keeps, by its field's name.
    T Kept<T>(string field) { return (T)typeof(GameServer).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server); }
    /// <summary>
    /// Throws KeyNotFoundException if player 1234 has never sent that profile key.
    /// </summary>
    string Profile(string key) { return Kept<Dictionary<string, Dictionary<string, string>>>("players")["1234"][key]; }
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Transform.Find also searches inactive children, so the ImgNew badge is returned while hidden
    /// and its activeSelf can be checked.
    /// </summary>
    static Transform Badge(string button) { return GameObject.Find(button).transform.Find("ImgNew"); }
    static string Word(string key) { return LocalizationManager.GetWord(key); }

    [Fact]
    public void SetPanelListsTheGroupWithLevelAndFill()
    {
        PlayerSave.SetInt("TurretSpeedRotLevel", 2);
        Run("click Improvement SetPanel 5");
        RectTransform panel = (RectTransform)GameObject.Find("PanelGuard").transform;
        // Group 5 builds six rows in a panel 375 high.
        Assert.Equal(375f, panel.sizeDelta.y);
        Assert.Equal(6, panel.childCount);
        Transform row = panel.GetChild(0);
        Assert.Equal(Word("Features_28"), row.Find("Name").GetComponent<Text>().text);
        Assert.Equal("2 " + Word("Lvl"), row.Find("Level").GetComponent<Text>().text);
        // The fill divides the current value by the value with every step taken: level 2 adds two
        // steps of 5 to the start.
        Assert.Equal(40f / 85f, row.Find("Fill").GetComponent<Image>().fillAmount, 4); // 30 + 5 + 5 of 30 + 11 * 5
        // A shrinking stat (fire delay 1 of start 1) fills the other way.
        Assert.Equal(0f, panel.GetChild(3).Find("Fill").GetComponent<Image>().fillAmount, 4);

        // The next group replaces the rows; the laser's stability reads its level's own step.
        Run("click Improvement SetPanel 6");
        Assert.Equal(2, panel.childCount);
        Assert.Equal(1f / 12f, panel.GetChild(0).Find("Fill").GetComponent<Image>().fillAmount, 4);
        Assert.Equal(0f, panel.GetChild(1).Find("Fill").GetComponent<Image>().fillAmount, 4);
    }

    [Fact]
    public void SetFeaturesDescribesAndKeepsOnlyTheChoiceWhenAbsent()
    {
        // Level 1 and two cards for level 1 make the panel read 35/85, +5, a price of 200 and a
        // card count of 2, with the button enabled.
        PlayerSave.SetInt("TurretSpeedRotLevel", 1);
        PlayerSave.SetInt("Card_28_1", 2);
        Run("click Improvement SetFeatures 28");
        Assert.Equal(Word("Features_28"), Text("TextNameFeatures"));
        Assert.Equal("1 " + Word("Lvl"), Text("TextLevel"));
        Assert.Equal("35/85", Text("TextCurrent"));
        Assert.Equal("+5", Text("TextNext"));
        Assert.Equal("200", Text("TextPrice"));
        Assert.Equal("2", Text("TextCard"));
        Assert.NotNull(GameObject.Find("ImgCard"));
        Assert.Null(GameObject.Find("ImgMax"));
        Assert.True(GameObject.Find("ButtonImprovement").GetComponent<Button>().interactable);

        // No drone in the game: the description stays, but Finish buys the drone's life.
        EncriptValue.SetInt("Crypto", 100);
        // Feature 6 belongs to the drone, which is not in the scene, so the panel keeps the
        // turret's text, yet Finish still raises drone life.
        Run("click Improvement SetFeatures 6", "click Improvement Finish");
        Assert.Equal(Word("Features_28"), Text("TextNameFeatures"));
        Assert.Equal(1, PlayerSave.GetInt("DroneLifeLevel"));
        Assert.Equal(4, PlayerSave.GetInt("DroneLife")); // start 3 and the step
    }

    [Fact]
    public void FinishWithTooLittleCryptoOpensTheCryptoShop()
    {
        // Level 0 of feature 28 costs 100, as 1000 becoming 900 below shows, so 50 buys nothing
        // and the crypto tab opens instead.
        EncriptValue.SetInt("Crypto", 50);
        Run("click Improvement SetFeatures 28", "click Improvement Finish");
        Assert.Equal(Vector2.zero, Shop.instance.cryptoShopPanel.offsetMax);
        Assert.NotNull(GameObject.Find("ShopPanel"));
        Assert.Equal(0, PlayerSave.GetInt("TurretSpeedRotLevel"));
        Assert.Equal(50, EncriptValue.GetInt("Crypto"));
    }

    [Fact]
    public void FinishRaisesPushesChargesSendsSavesAndRebuilds()
    {
        EncriptValue.SetInt("Crypto", 1000);
        PlayerSave.SetInt("Card_28_0", 1);
        // SetPanel 5 first builds the row that the rebuild later updates.
        Run("click Improvement SetPanel 5", "click Improvement SetFeatures 28", "click Improvement Finish");
        // The live Turret takes the new level and its speed of 35 at once.
        Turret turret = GameObject.Find("Turret").GetComponent<Turret>();
        Assert.Equal(1, turret.speedRotationLevel);
        Assert.Equal(35f, turret.speedRotation);
        Assert.Equal(0, PlayerSave.GetInt("Card_28_0"));
        Assert.Equal(900, EncriptValue.GetInt("Crypto"));
        Assert.Equal("900", Text("MenuCrypto"));
        // LevelCard is sent as semicolon-separated feature,level pairs, with feature 28 now at 1
        // and the others at 0.
        Assert.StartsWith("0,0;1,0;", Profile("LevelCard"));
        Assert.Contains(";28,1;", Profile("LevelCard"));
        Assert.Contains("\"Turret\":1", Kept<Dictionary<string, string>>("baseSaves")["1234"]);
        Assert.Contains("\"TurretSpeedRotLevel\":\"1\"", File.ReadAllText(PlayerSaveFile.path));

        // ImgLoadImprovement shows while the screen rebuilds and is gone after 1.5 seconds. The
        // texts then read level 1, and with no card for level 1 the card image is hidden and the
        // button disabled.
        Assert.NotNull(GameObject.Find("ImgLoadImprovement"));
        Run("wait 1.5");
        Assert.Null(GameObject.Find("ImgLoadImprovement"));
        Assert.Equal("1 " + Word("Lvl"), Text("TextLevel"));
        Assert.Equal("1 " + Word("Lvl"), GameObject.Find("PanelGuard").transform.GetChild(0).Find("Level").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("ImgCard"));
        Assert.False(GameObject.Find("ButtonImprovement").GetComponent<Button>().interactable);
    }

    [Fact]
    public void FinishRebuildsEnergyGuardSplitsPercentAndLowersShrinkingStats()
    {
        EncriptValue.SetInt("Crypto", 1000);
        // The three purchases, features 38, 16 and 5, together take 300 of the 1000 crypto.
        Run("click Improvement SetFeatures 38", "click Improvement Finish", "click Improvement SetFeatures 16", "click Improvement Finish",
            "click Improvement SetFeatures 5", "click Improvement Finish");
        Assert.Equal(4, PlayerSave.GetInt("EnergyGuard")); // start 3 and the step of level 0
        Assert.Equal("4", Profile("Energy"));
        // PercentItemYes is kept as a float list, which the purchase turns into 55 and 45.
        Assert.Equal(new List<float> { 55f, 45f }, PlayerSave.GetArrayFloat("PercentItemYes"));
        // A shrinking stat falls with its level: one purchase brings PlayerDeltaSound to 0.9.
        Assert.Equal(0.9f, PlayerSave.GetFloat("PlayerDeltaSound"), 4);
        Assert.Equal(700, EncriptValue.GetInt("Crypto"));
    }

    [Fact]
    public void AFreshPlayerSeesEveryGroupAndBuysUpToTheLastLevel()
    {
        ImprovementPlayer improvement = GameObject.Find("Improvement").GetComponent<ImprovementPlayer>();
        // Opening every group, 0 to 12, on a fresh save must succeed before any purchase.
        for (int group = 0; group <= 12; group++)
            improvement.SetPanel(group);
        improvement.SetFeatures(16);
        Assert.Equal("0.5/84", Text("TextCurrent")); // the seeded chance, 50 (as 0.5) of 50 + every step

        EncriptValue.SetInt("Crypto", 300000);
        // Each round gives one card for the current level, buys it and waits 1.5 seconds for the
        // rebuild. Ten rounds take features 2 and 28 from level 0 to level 10.
        for (int level = 0; level < 10; level++)
            foreach (int feature in new[] { 2, 28 })
            {
                PlayerSave.SetInt("Card_" + feature + "_" + level, 1);
                improvement.SetFeatures(feature);
                improvement.Finish();
                Run("wait 1.5");
                Assert.Equal(level + 1 + " " + Word("Lvl"), Text("TextLevel"));
            }
        Assert.Equal(4f + 0.2f + 0.2f + 8 * 0.3f, PlayerSave.GetFloat("FastMoveSpeed"), 4);
        Assert.Equal(75f, GameObject.Find("Turret").GetComponent<Turret>().speedRotation); // live objects take levels up to 9
        // Ten levels cost 102300 for each of the two features.
        Assert.Equal(300000 - 2 * 102300, EncriptValue.GetInt("Crypto"));
        // At the last level ImgMax shows and the buy button is disabled.
        Assert.NotNull(GameObject.Find("ImgMax"));
        Assert.False(GameObject.Find("ButtonImprovement").GetComponent<Button>().interactable);
    }

    [Fact]
    public void BadgesCountCardsUntilCloseSignSetsThemAgain()
    {
        PlayerSave.SetInt("Card_0_0", 1);
        PlayerSave.SetInt("Card_17_0", 1);
        PlayerSave.SetInt("Card_28_0", 1);
        PlayerSave.SetInt("Card_29_0", 1);
        // The first SignCard puts a count of 1 on ButtonPlayerImprovement and on
        // ButtonFurnitureBase, and each badge shows only where a card waits. Calling it again
        // counts afresh, with ButtonGuard showing 4.
        Run("click DrawningCard SignCard");
        Assert.Equal("1", Badge("ButtonPlayerImprovement").Find("Text").GetComponent<Text>().text);
        Assert.Equal("1", Badge("ButtonFurnitureBase").Find("Text").GetComponent<Text>().text);
        Assert.True(Badge("ButtonBase").gameObject.activeSelf);
        Assert.True(Badge("Feature_29").gameObject.activeSelf);
        Assert.False(Badge("Group_1").gameObject.activeSelf);
        Run("click DrawningCard SignCard");
        Assert.Equal("4", Badge("ButtonGuard").Find("Text").GetComponent<Text>().text);

        PlayerSave.SetInt("Card_0_0", 0);
        // With Card_0_0 cleared, CloseSign 0 recounts. ButtonGuard drops to 2, and the player,
        // group 0 and feature 0 badges hide, while group 5 keeps its badge.
        Run("click Improvement CloseSign 0");
        Assert.Equal("2", Badge("ButtonGuard").Find("Text").GetComponent<Text>().text);
        Assert.False(Badge("ButtonPlayerImprovement").gameObject.activeSelf);
        Assert.False(Badge("Group_0").gameObject.activeSelf);
        Assert.False(Badge("Feature_0").gameObject.activeSelf);
        Assert.True(Badge("Group_5").gameObject.activeSelf);
    }

    [Fact]
    public void StaticReadersAndBaseObjectsReadTheTables()
    {
        // GetData adds each level's step to the start: turret rotation at level 2 is 40 and fire
        // delay 0.8. The laser's stability is read from its level's own value instead.
        Assert.Equal(40f, ImprovementPlayer.GetData("Turret", "SpeedRotation", 2));
        Assert.Equal(0.8f, ImprovementPlayer.GetData("Turret", "SpeedFire", 2), 4);
        Assert.Equal(8, ImprovementPlayer.GetDataCurrent("Laser", "Stability", 1));
        Assert.Equal(2, ImprovementPlayer.GetDataInt("Laser", "Stability", 0));
        Assert.Equal(10, ImprovementPlayer.GetDataInt("Laser", "Stability", 2)); // start and one step, no sum
        Assert.Equal(0.5f, ImprovementPlayer.GetData("CourceTimeToInfo"));
        // Generator and ConsoleCamera already hold the table values when the scene starts: a
        // radius of 3 and a hacking time of 10.
        Assert.Equal(3f, GameObject.Find("Generator").GetComponent<Generator>().radius);
        Assert.Equal(10f, GameObject.Find("ConsoleCamera").GetComponent<ConsoleCamera>().timeHacking);
    }
}
