// The upgrade screen of the base scenes (ImprovementPlayer and the upgrade part of UIMenu) and the
// base objects whose levels it pushes.
using UnityEngine;

public static partial class Scenes
{
    static partial void Upgrades()
    {
        GameObject screen = UI("Improvement");
        // The group panels, by ImprovementPlayer's IndexParent: player, furniture, guard.
        Transform[] panels = { UI("PanelPlayer", screen.transform).transform, UI("PanelFurniture", screen.transform).transform, UI("PanelGuard", screen.transform).transform };
        Add<ImprovementPlayer>(screen, "_parent", panels);

        // One button a group (0..12) and one a feature (0..43), each with its badge.
        GameObject[] groups = new GameObject[13];
        for (int i = 0; i < groups.Length; i++) groups[i] = Badge("Group_" + i, screen.transform);
        GameObject[] features = new GameObject[DrawningCard.lenghtTypeCard];
        for (int i = 0; i < features.Length; i++) features[i] = Badge("Feature_" + i, screen.transform);

        GameObject desc = UI("Description", screen.transform);
        Wire(uiMenu, "buttonPlayerImprovement", Badge("ButtonPlayerImprovement", screen.transform),
            "buttonBase", Badge("ButtonBase", screen.transform),
            "buttonFurnitureBase", Badge("ButtonFurnitureBase", screen.transform),
            "buttonGuard", Badge("ButtonGuard", screen.transform),
            "featuresButtons", groups, "featuresSelectPlayer", features,
            "prefabFeatures", Resources.Load<GameObject>("UI/FeaturesRow"),
            "imgLoadImprovement", UI("ImgLoadImprovement", screen.transform, false),
            "textDescription", Label("TextDescription", desc.transform),
            "textNameFeatures", Label("TextNameFeatures", desc.transform),
            "textLevel", Label("TextLevel", desc.transform),
            "textCurrent", Label("TextCurrent", desc.transform),
            "textNext", Label("TextNext", desc.transform),
            "textPrice", Label("TextPrice", desc.transform),
            "textCard", Label("TextCard", desc.transform),
            "imgCard", UI("ImgCard", desc.transform, false),
            "imgMax", UI("ImgMax", desc.transform, false),
            "buttonImprovement", Btn("ButtonImprovement", desc.transform));
        Obj("DrawningCard").AddComponent<DrawningCard>();

        // The base objects of the upgrade tables that the level does not place (it has the laser).
        Obj("Turret").AddComponent<Turret>();
        Obj("Generator").AddComponent<Generator>();
        Obj("Velcro").AddComponent<Velcro>();
        Obj("ConsoleCamera").AddComponent<ConsoleCamera>();
    }

    /// <summary>A button with its hidden badge "ImgNew" and the badge's count "Text".</summary>
    static GameObject Badge(string name, Transform parent)
    {
        GameObject button = Btn(name, parent).gameObject;
        Label("Text", UI("ImgNew", button.transform, false).transform);
        return button;
    }
}
