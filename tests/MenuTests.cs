/*
 * Plays Scene_0 as the menu through scripted commands and checks settings, the name input, the
 * shop and the info button against saved preferences, the audio mixer and what the server object
 * keeps. The constructor sets menu mode before Program.Start so the scene starts as the menu. It
 * then sets player id 1234, the key Kept uses to find this player's record. Mixer reads an exposed
 * parameter of the mixer behind the effect group, and Kept reads the server's private players
 * dictionary by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 6: the menu's settings, shop and info button, played as the menu.</summary>
public class MenuTests : GameTest
{
    public MenuTests()
    {
        ControlGame._typeGame = ControlGame.TypeGame.Menu;
        Program.Start("Scene_0");
        PlayerSave.SetString("PlayerID", "1234");
    }

    static float Mixer(string param)
    {
        Settings.instance.effectGroup.audioMixer.GetFloat(param, out float value);
        return value;
    }

    string Kept(string key)
    {
        // The field is looked up by name with non-public instance flags; if it is absent, GetField
        // returns null and the cast fails. The indexers throw KeyNotFoundException when player
        // 1234 or the key has not been sent.
        var players = (Dictionary<string, Dictionary<string, string>>)typeof(GameServer).GetField("players", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
        return players["1234"][key];
    }

    [Fact]
    public void SettingsAppliesVolumesOpensSavesAndWritesToUs()
    {
        // Nothing saved: the sliders' values are kept and every mixer level applied.
        Assert.Equal(-20f, PlayerSave.GetFloat("VolumeMusic"));
        // With nothing saved, the mixer takes the sliders' own values: -10 for sound and effects
        // and -20 for music.
        Assert.Equal(-10f, Mixer("setVolume"));
        Assert.Equal(-10f, Mixer("setEffect"));
        Assert.Equal(-20f, Mixer("setMusic"));

        // Both flags are set before the panel opens, so opening must read them. ResolutionPushInfo
        // starts at 1 and is expected back at 0, with both server push fields sent as "0".
        PlayerSave.SetInt("30FPS", 1);
        PlayerSave.SetInt("ResolutionPushInfo", 1);
        Run("click Settings Open", "set MusicSlider -5", "set NotificationInfo true", "click Settings SetLang de");
        string show = Program.Show();
        Assert.Contains("Fps: toggle on", show);
        Assert.Contains("Notification: toggle on", show);
        Assert.Contains("TextId: \"" + LocalizationManager.GetWord("YourId") + " 1234\"", show);
        Assert.Contains("TextVersion: \"" + LocalizationManager.GetWord("Beta") + " " + LocalizationManager.GetWord("version") + " 1.0\"", show);
        Assert.Equal(-5f, Mixer("setMusic"));
        // Reads the save file on disk, not the in-memory value, so moving the slider must also
        // write the file.
        Assert.Contains("\"VolumeMusic\":\"-5\"", File.ReadAllText(PlayerSaveFile.path));
        Assert.Equal("de", PlayerSave.GetString("Lang"));
        Assert.Equal(0, PlayerSave.GetInt("ResolutionPushInfo"));
        Assert.Equal("0", Kept("push_resolution"));
        Assert.Equal("0", Kept("push_resolution_info"));

        // Console output is captured around the click because OpenURL is seen here as a console
        // line. The original writer is put back straight after the click.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Run("click Settings WriteToUs");
        Console.SetOut(console);
        Assert.Contains("OpenURL: mailto:support@studio.example?subject=Game&body=Devices_info__devicesModel_" + WWW.EscapeURL(SystemInfo.deviceModel), output.ToString());
    }

    [Fact]
    public void MenuStartShowsTheShopsBalancesTheKeptNameAndTheGuardsEnergy()
    {
        // The name is entered in the menu before the load scene runs. The later NamePlayer and
        // InputName checks show that it survives the scene change.
        Run("set InputName Alice", "click Settings SetNameInput");
        PlayerSave.SetInt("Tutorial", 1);
        // Currencies go through EncriptValue and the rest through PlayerSave. The shown text
        // prefixes sprite 0 to crypto and sprite 1 to gold.
        EncriptValue.SetInt("Crypto", 500);
        EncriptValue.SetInt("Gold", 120);
        PlayerSave.SetInt("EnergyGuard", 3);
        Run("scene load", "wait 8");
        string show = Program.Show();
        foreach (string shown in new[] { "TopCrypto: \"<sprite=0>500\"", "TopGold: \"<sprite=1>120\"",
            "NamePlayer: \"Alice\"", "InputName: input \"Alice\"", "MenuEnergy: \"3\"" })
            Assert.Contains(shown, show);
        // The shop's own panel (closed) holds them too.
        Assert.Equal("<sprite=0>500 <sprite=1>120", Shop.instance.cryptoText[1].text + " " + Shop.instance.goldText[1].text);
    }

    [Fact]
    public void AMusicVolumeOfZeroIsKeptOnTheNextStart()
    {
        // Quitting writes the sliders' values. After the restart, a music level of 0 must come
        // back as 0 rather than the -20 used when nothing is saved.
        Run("set SoundSlider -3", "set MusicSlider 0", "quit");
        Program.Start("Scene_0");
        Assert.Equal(0f, Mixer("setMusic"));
        Assert.Equal(-3f, Mixer("setVolume"));
    }

    [Fact]
    public void NameInputRefusesCharactersAndSendsOnlyThreeOrMore()
    {
        Text text = GameObject.Find("InputName").GetComponent<InputField>().textComponent;
        Run("set InputName Ab", "click Settings SetNameInput");
        // A two-letter name is refused: the text turns red, then white again within two seconds.
        Assert.Equal(Color.red, text.color);
        Run("wait 2");
        Assert.Equal(Color.white, text.color);

        // Listed characters are refused; a space, '-' or '_' only once the name has one.
        Run("set InputName Neo *Smith! X-Y-Z", "click Settings SetNameInput");
        // Trace: '*' and '!' are dropped, the first space and the first '-' stay, and the space
        // before X and the second '-' are dropped, giving Neo SmithX-YZ. The server receives the
        // same string.
        Assert.Equal("Neo SmithX-YZ", text.text);
        Assert.Equal("Neo SmithX-YZ", Kept("Name"));
    }

    [Fact]
    public void ShopIsKeptLabelledAndSwitchesPanels()
    {
        Shop shop = Shop.instance;
        EncriptValue.SetInt("Crypto", 250);
        EncriptValue.SetInt("Gold", 7);
        Run("scene Scene_1");
        // Assert.Single inside Assert.Same shows that the same Shop instance is the only one left
        // after the scene change.
        Assert.Same(shop, Assert.Single(UnityEngine.Object.FindObjectsOfType<Shop>()));

        // ShopButtons 1 selects the gold tab: its tab button is off, the gold panel sits at offset
        // zero, the crypto panel is pushed 30000 aside and the shop animator is in Open.
        Run("click Shop ShopButtons 1");
        string show = Program.Show();
        Assert.Contains("TabGoldLabel: \"<sprite=1>" + LocalizationManager.GetWord("Shop_2") + "\"", show);
        Assert.Contains("ShopCloseLabel: \"" + LocalizationManager.GetWord("Shop_5") + "\"", show);
        Assert.Contains("TopCrypto: \"<sprite=0>250\"", show);
        Assert.Contains("ShopGoldText: \"<sprite=1>7\"", show);
        Assert.Contains("TabGold: button (off)", show);
        Assert.Contains("TabCrypto: button", show);
        Assert.Equal(Vector2.zero, shop.goldShopPanel.offsetMax);
        Assert.Equal(new Vector2(30000, 0), shop.cryptoShopPanel.offsetMin);
        Assert.Equal("Open", shop.shopPanel.GetComponent<Animator>().state);

        // The top button is closed when the menu opens.
        Assert.Null(GameObject.Find("PanelShopButton"));
        Run("click Shop ShopButtonTop true");
        Assert.NotNull(GameObject.Find("PanelShopButton"));
        Run("click Shop ShopButtonTop false");
        Assert.Null(GameObject.Find("PanelShopButton"));

        // Recording is paused first so that CloseShop resuming it can be seen.
        VideoCapture.instance.PauseRecording(true);
        Run("click Shop CloseShop");
        Assert.True(VideoCapture.instance.recording);
        Run("click Shop DisableCamera true");
        // GameObject.Find returns only active objects, so DisableCamera deactivating MenuCamera
        // makes this null.
        Assert.Null(GameObject.Find("MenuCamera"));
        Run("click Shop DisableCamera false");
        Assert.NotNull(GameObject.Find("MenuCamera"));
    }

    [Fact]
    public void ButtonInfoOpensTheOkPanelWithTheWord()
    {
        Run("click ButtonInfo OpenInfo Shop_0");
        string show = Program.Show();
        Assert.Contains("PanelOkText: \"" + LocalizationManager.GetWord("Shop_0") + "\"", show);
        Assert.Contains("PanelOkButton: button", show);
        // The info button uses the plain OK form of the panel, with no loading image.
        Assert.Null(GameObject.Find("PanelOkLoad"));
    }
}
