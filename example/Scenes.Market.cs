// The menu's black market: its item-panel prefab and a level panel of items.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Market()
    {
        GameObject market = UI("BlackMarket");
        Add<BlackMarcket>(market, "prefabItem", Resources.Load<GameObject>("UI/BlackMarket/Item"));
        GameObject level = UI("BMPanelLevel", market.transform);
        level.AddComponent<CanvasGroup>();
        RectTransform content = (RectTransform)UI("BMContent", level.transform).transform;
        // The grid's laid-out size (there is no layout pass here).
        content.sizeDelta = new Vector2(640f, 420f);
        GameObject grid = UI("BMGrid", content);
        Add<BMPanelLevel>(level, "textLevel", Tmp("BMLevel", level.transform), "parent", grid.transform, "myRect", (RectTransform)level.transform,
            "contentRect", content, "grid", grid.AddComponent<GridLayoutGroup>());
    }

    static partial void MarketPrefabs()
    {
        EngineLoop.RegisterPrefab("UI/BlackMarket/Item", () =>
        {
            GameObject item = UI("BMItemPanel");
            item.AddComponent<Button>();
            Tmp("Name", item.transform);
            Tmp("Price", item.transform);
            return item;
        });
    }
}
