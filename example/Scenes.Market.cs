// The menu's black market: its content, and the prefabs of a level's panel and of an item's panel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Market()
    {
        GameObject market = UI("BlackMarket");
        Add<BlackMarcket>(market, "prefabItem", Resources.Load<GameObject>("UI/BlackMarket/Item"),
            "prefabLevel", Resources.Load<GameObject>("UI/BlackMarket/Level"), "content", UI("BMLevels", market.transform).transform);
    }

    static partial void MarketPrefabs()
    {
        EngineLoop.RegisterPrefab("UI/BlackMarket/Level", () =>
        {
            GameObject level = UI("BMPanelLevel");
            level.AddComponent<CanvasGroup>();
            RectTransform content = (RectTransform)UI("BMContent", level.transform).transform;
            // The grid's laid-out size (there is no layout pass here).
            content.sizeDelta = new Vector2(640f, 420f);
            GameObject grid = UI("BMGrid", content);
            Add<BMPanelLevel>(level, "textLevel", Tmp("BMLevel", level.transform), "parent", grid.transform, "myRect", (RectTransform)level.transform,
                "contentRect", content, "grid", grid.AddComponent<GridLayoutGroup>());
            return level;
        });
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
