/*
 * Opens the black market through menu commands and checks the panels it builds: one fading panel
 * per unlock level, each listing only that level's enabled items as rows that show name and crypto
 * price but cannot be clicked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issues 10 and 17: the black market's level panels.</summary>
public class MarketTests : GameTest
{
    /// <summary>
    /// Transform.Find returns null for a missing child, so a wrong name fails here with a null
    /// reference rather than an assertion message.
    /// </summary>
    static string Text(Transform t, string name) { return t.Find(name).GetComponent<TMPro.TMP_Text>().text; }

    [Fact]
    public void OpenMakesAFadingPanelPerUnlockLevelWithItsEnabledItems()
    {
        Program.Start();
        Run("wait 5", "scene Scene_0 Menu", "click BlackMarket Open", "click BlackMarket Open");
        // bm_data: Item0 and Item2 unlock at level 0, Item1 at 1, the disabled Item3 at 2.
        Transform levels = GameObject.Find("BMLevels").transform;
        // Only the first word of each BMLevel label is compared, so unlock levels 0, 1 and 2
        // appear in order as 1, 2 and 3, whatever text follows.
        Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, levels.childCount).Select(i => Text(levels.GetChild(i), "BMLevel").Split(' ')[0]));
        Transform[] grids = Enumerable.Range(0, 3).Select(i => levels.GetChild(i).Find("BMContent/BMGrid")).ToArray();
        // Level 2 still gets a panel although its only item is disabled, and that item gets no
        // row, hence 2, 1, 0.
        Assert.Equal(new[] { 2, 1, 0 }, grids.Select(g => g.childCount));
        BMItem item0 = BlackMarcket.mainItemStart[0].items[0];
        Assert.Equal(LocalizationManager.GetWord(item0.nameLang), Text(grids[0].GetChild(0), "Name"));
        Assert.Equal(item0.priceCrypto.ToString(), Text(grids[0].GetChild(0), "Price"));
        Assert.False(grids[0].GetChild(0).GetComponent<Button>().interactable);

        CanvasGroup group = levels.GetChild(0).GetComponent<CanvasGroup>();
        // Just after opening, the panel is nearly transparent. One second later its alpha has
        // reached 1, and half a second after that it has stayed below 1.1.
        Assert.InRange(group.alpha, 0f, 0.03f);
        Assert.Equal(new Vector2(640f, 420f), ((RectTransform)levels.GetChild(0)).sizeDelta);
        Run("wait 1");
        Assert.True(group.alpha >= 1f);
        Run("wait 0.5");
        Assert.True(group.alpha < 1.1f);
    }
}
