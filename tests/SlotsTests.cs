/*
 * Drives the menu's slot machine through Slots commands and checks the chip label, the spin
 * button, the three reels' children and what PlayerSave and the server keep. Random.InitState
 * fixes each spin's outcome, so a seed decides win or loss. The video wait is read from the
 * server's timer endpoint for player 1001 and timer type SlotAds, which the watched-video and
 * start-up tests share.
 */
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 8: the menu's slot machine.</summary>
public class SlotsTests : GameTest
{
    public SlotsTests()
    {
        Program.Start("Scene_0");
        // A short wait lets the scene's start-up run before any test looks for the slot objects.
        Run("wait 0.1");
    }

    /// <summary>
    /// Each helper finds its object by name, so it fails with a null reference if that object is
    /// inactive or absent.
    /// </summary>
    static string Chips() { return GameObject.Find("SlotChips").GetComponent<Text>().text; }
    static bool CanSpin() { return GameObject.Find("SlotSpin").GetComponent<Button>().interactable; }
    static Transform Reel(int i) { return GameObject.Find("SlotReel" + i).transform; }

    [Fact]
    public void OpenResetsTheReelsAndShowsTheChips()
    {
        Random.InitState(0);
        PlayerSave.SetInt("ChipSlot", 3);
        // Seed 0: the spin loses.
        Run("click Slots Open", "click Slots Spin", "wait 4", "click Slots Open");
        // Opening after the losing spin shows 2 of the 3 chips and resets all reels: no symbol
        // children, SlotStart0 showing and SlotStrip0 gone.
        Assert.Equal("2", Chips());
        Assert.True(CanSpin());
        Assert.Equal(0, Reel(0).childCount + Reel(1).childCount + Reel(2).childCount);
        Assert.NotNull(GameObject.Find("SlotStart0"));
        Assert.Null(GameObject.Find("SlotStrip0"));
        // With no chips, Open disables the spin button.
        PlayerSave.SetInt("ChipSlot", 0);
        Run("click Slots Open");
        Assert.Equal("0", Chips());
        Assert.False(CanSpin());
    }

    [Fact]
    public void SpinTakesAChipAtOnceLandsReelsOneByOneAndPaysAWin()
    {
        // Seed 12: the first spin wins symbol 8 (Item5).
        Random.InitState(12);
        PlayerSave.SetInt("ChipSlot", 2);
        Run("click Slots Open", "click Slots Spin", "click Slots Spin");
        // The second spin, while the reels turn, does nothing.
        Assert.Equal("1", Chips());
        Assert.False(CanSpin());
        // Reloading from the file shows the chip was saved when the spin began, not only held in
        // memory.
        PlayerSave.Load();
        Assert.Equal(1, PlayerSave.GetInt("ChipSlot"));
        Run("wait 1.9");
        // At 1.9 seconds only the first reel has landed. By 4 seconds all three hold the same
        // symbol.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { Reel(0).childCount, Reel(1).childCount, Reel(2).childCount });
        Run("wait 2.1");
        string symbol = Reel(0).GetChild(0).name;
        Assert.Equal("Item5(Clone)", symbol);
        Assert.Equal(symbol, Reel(1).GetChild(0).name);
        Assert.Equal(symbol, Reel(2).GetChild(0).name);
        Assert.NotNull(GameObject.Find("SlotWin"));
        // The win adds one to the PlayerSave count named after the symbol's prefab.
        Assert.Equal(1, PlayerSave.GetInt("Item5"));
        Assert.True(CanSpin());
        // Without chips a spin does nothing: the win and the reels stay.
        PlayerSave.SetInt("ChipSlot", 0);
        Run("click Slots Spin");
        Assert.NotNull(GameObject.Find("SlotWin"));
        Assert.Equal(symbol, Reel(0).GetChild(0).name);
    }

    [Fact]
    public void BuyChipTurnsFiveGoldIntoFiveChipsElseOpensTheGoldShop()
    {
        // Seven gold buys one pack: 7 - 5 leaves 2 gold and gives 5 chips. The second try with 2
        // gold changes nothing and shows the gold tab of the shop instead.
        EncriptValue.SetInt("Gold", 7);
        Run("click Slots BuyChip");
        Assert.Equal("5", Chips());
        Assert.Equal(2, EncriptValue.GetInt("Gold"));
        PlayerSave.Load();
        Assert.Equal(5, PlayerSave.GetInt("ChipSlot"));
        Run("click Slots BuyChip");
        Assert.Equal("5", Chips());
        Assert.Equal(2, EncriptValue.GetInt("Gold"));
        Assert.Equal(Vector2.zero, Shop.instance.goldShopPanel.offsetMax);
        Assert.NotEqual(Vector2.zero, Shop.instance.cryptoShopPanel.offsetMax);
    }

    /// <summary>
    /// Posts the player id and the SlotAds type to the timer's get endpoint and returns the seconds
    /// the server reports in its time field.
    /// </summary>
    static int KeptWait()
    {
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", "1001");
        form.AddField("Type", "SlotAds");
        return (int)JsonMapper.ToObject(new WWW(ServerData.hosts[0] + "/Replica/Timer/get.php", form).text)["time"];
    }

    [Fact]
    public void WatchedVideoGivesTwoChipsKeptOnQuittingAndRunsTheWaitToItsEnd()
    {
        // No wait kept: the button shows when the slot machine starts.
        Assert.NotNull(GameObject.Find("SlotVideo"));
        // A TimeWaitAds of 300 seconds is shown as 00:05:00 once the video has been watched.
        ImprovementPlayer.dataFeatures = JsonMapper.ToObject("{\"TimeWaitAds\": 300}");
        PlayerSave.SetString("PlayerID", "1001");
        Run("click Slots WacthVideo", "wait 0.4");
        Assert.Equal("2", Chips());
        Assert.Null(GameObject.Find("SlotVideo"));
        Text timer = GameObject.Find("SlotTimer").GetComponent<Text>();
        Assert.True(timer.enabled);
        Assert.Equal("00:05:00", timer.text);
        // The range 299 to 300 allows for a second passing between the server storing the wait and
        // this read.
        Assert.InRange(KeptWait(), 299, 300);
        Assert.Contains("\"ChipSlot\":\"2\"", File.ReadAllText(PlayerSaveFile.path));
        // After 298.5 seconds, 1.5 remain and are shown as 00:00:02. The next 1.6 seconds pass the
        // end, which brings the button back and hides the timer.
        Run("wait 298.5");
        Assert.Equal("00:00:02", timer.text);
        Run("wait 1.6");
        Assert.NotNull(GameObject.Find("SlotVideo"));
        Assert.False(timer.enabled);
        // A value held but not yet saved is written when the game quits.
        PlayerSave.SetInt("ChipSlot", 4, false);
        Run("quit");
        Assert.Contains("\"ChipSlot\":\"4\"", File.ReadAllText(PlayerSaveFile.path));
    }

    [Fact]
    public void AWaitKeptOnTheServerIsTakenUpWhenTheSlotMachineStarts()
    {
        // A wait left from an earlier run: 100 of the 300 seconds.
        ImprovementPlayer.dataFeatures = JsonMapper.ToObject("{\"TimeWaitAds\": 300}");
        PlayerSave.SetString("PlayerID", "1001");
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", "1001");
        form.AddField("Type", "SlotAds");
        form.AddField("Seconds", "100");
        // Stores 100 seconds for SlotAds before the scene starts. The slot machine then takes it
        // up, hides the video button and counts from 00:01:40, and 00:01:39 covers a second of
        // drift.
        new WWW(ServerData.hosts[0] + "/Replica/Timer/set.php", form);
        Run("scene Scene_1", "wait 0.1");
        Assert.Null(GameObject.Find("SlotVideo"));
        Assert.Contains(GameObject.Find("SlotTimer").GetComponent<Text>().text, new[] { "00:01:40", "00:01:39" });
        Assert.InRange(KeptWait(), 99, 100);
    }
}
