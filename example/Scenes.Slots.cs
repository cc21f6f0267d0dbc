// The menu's slot machine: three reels with their blur strips, chips, spin and video buttons, and the symbol prefabs.
using UnityEngine;

public static partial class Scenes
{
    // The symbols in Gatcha.Finish's order (the prize each pays), with their weights.
    static readonly string[] slotSymbols = { "Crypto", "Gold", "Vip", "Item0", "Item1", "Item2", "Item3", "Item4", "Item5", "Item21", "Item22",
        "Item19", "Item6", "Item7", "Item9", "Item8", "Item15", "Item17", "Item16", "Item18", "Item20x8", "Item20x16", "Item20x32", "Item20x64",
        "Item20x128", "Chip" };
    /// <summary>
    /// slotWeights[i] belongs to slotSymbols[i]; both hold 26 entries and must stay aligned. The
    /// weights sum to 128, with Chip and Crypto at 10 each and Item20x128 at just 1.
    /// </summary>
    static readonly float[] slotWeights = { 10, 5, 2, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 6, 4, 3, 2, 1, 10 };

    static partial void Slots()
    {
        GameObject slots = UI("Slots");
        Transform p = slots.transform;
        Transform[] spawn = new Transform[3];
        Gatcha.MoveObject[] effects = new Gatcha.MoveObject[3];
        for (int i = 0; i < 3; i++)
        {
            spawn[i] = UI("SlotReel" + i, p).transform;
            RectTransform strip = (RectTransform)UI("SlotStrip" + i, p).transform;
            RectTransform[] panels = new RectTransform[2];
            for (int a = 0; a < 2; a++)
            {
                panels[a] = (RectTransform)UI("SlotStrip" + i + "Panel" + a, strip).transform;
                panels[a].sizeDelta = new Vector2(200f, 430f);
                // Two 200 by 430 panels are stacked at y 0 and y 430, so each strip spans 860.
                panels[a].localPosition = new Vector3(0f, a * 430f, 0f);
            }
            effects[i] = new Gatcha.MoveObject { startImg = UI("SlotStart" + i, p), parent = strip, panels = panels };
        }
        // The weights go to chanceItem, and each of the three sounds sits on its own child object
        // with its own AudioSource.
        Add<Gatcha>(slots, "spawn", spawn, "inventary", slots.AddComponent<Inventary>(), "chanceItem", slotWeights,
            "center", (RectTransform)UI("SlotCenter", p).transform, "effects", effects, "speedRotation", 2000f, "panel", slots,
            "yourChip", Label("SlotChips", p), "buttonSpin", Btn("SlotSpin", p), "panelWin", UI("SlotWin", p),
            "buttonVideo", Btn("SlotVideo", p).gameObject, "timerAds", Label("SlotTimer", p), "effectSpin", Obj("SlotSpinSound", p).AddComponent<AudioSource>(),
            "spinEnd", Obj("SlotStopSound", p).AddComponent<AudioSource>(), "winner", Obj("SlotWinSound", p).AddComponent<AudioSource>());
        slots.AddComponent<Vip>();
    }

    static partial void SlotsPrefabs()
    {
        for (int i = 0; i < slotSymbols.Length; i++)
        {
            string symbol = slotSymbols[i];
            // Captures the per-iteration copy symbol, not i. The loop's i is shared, so a lambda
            // reading slotSymbols[i] would see 26 and throw when called. The index in the path
            // ties each prefab to its place in slotSymbols.
            EngineLoop.RegisterPrefab("UI/Slots/" + i, () => UI(symbol));
        }
    }
}
