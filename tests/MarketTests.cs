using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 10: the black market's level panel.</summary>
public class MarketTests : GameTest
{
    [Fact]
    public void SetLabelsTheLevelCreatesEnabledItemsFadesInAndTakesTheContentSize()
    {
        Program.Start("Scene_0");
        List<BMItem> items = JsonMapper.ToObject<List<MainItemsBM>>(new WWW(ServerData.hosts[0] + "/common/Json/bm_data.json").text)[0].items;
        items[1].enable = false;
        GameObject level = GameObject.Find("BMPanelLevel");
        level.GetComponent<BMPanelLevel>().Set(items, 2);
        Assert.Equal("3 " + LocalizationManager.GetWord("Level"), GameObject.Find("BMLevel").GetComponent<TMPro.TMP_Text>().text);
        Transform grid = GameObject.Find("BMGrid").transform;
        Assert.Equal(1, grid.childCount);
        Assert.Equal(LocalizationManager.GetWord(items[0].nameLang), grid.GetChild(0).Find("Name").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(items[0].priceCrypto.ToString(), grid.GetChild(0).Find("Price").GetComponent<TMPro.TMP_Text>().text);
        CanvasGroup group = level.GetComponent<CanvasGroup>();
        Assert.Equal(0f, group.alpha);
        Assert.Equal(Vector2.zero, ((RectTransform)level.transform).sizeDelta);
        Run("wait 0.02");
        Assert.Equal(new Vector2(640f, 420f), ((RectTransform)level.transform).sizeDelta);
        Assert.InRange(group.alpha, 0.01f, 0.1f);
        Run("wait 1");
        Assert.True(group.alpha >= 1f);
        Run("wait 0.5");
        Assert.True(group.alpha < 1.1f);
    }
}
