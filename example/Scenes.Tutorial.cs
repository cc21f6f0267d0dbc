// The first tutorial (Tutorial_new): a level (the base scenes' Level part, played as Game) with the
// tutorial, its hint triggers beyond the doors (camera at x 40, grenade at x 50), and the sign-up panel.
// The hint panel and the world arrow are the prefabs Tutorial/CanvasTutorial and Tutorial/Arrow.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Tutorial()
    {
        Level();
        Sounds("TutorialOpen", "Button");
        GameObject tut = Obj("Tutorial");
        tut.AddComponent<Tutorial>();
        RectTransform butInvisible = UI("ButInvisible").GetComponent<RectTransform>();
        butInvisible.localPosition = new Vector3(300f, -400f, 0f);
        Add<FirstTutorial>(tut, "butInvisible", butInvisible, "positionGrenade", TutPlace("PositionGrenade", 52f),
            "checkPoint", TutPlace("CheckPoint", 0f));
        TutTrigger("CameraTrigger", 40f, "Camera");
        TutTrigger("GrenadeTrigger", 50f, "PosThrowGrenade");

        // Sign-up: labels, the name and age panel, and the loading panel shown while the server answers.
        GameObject signUp = UI("SignUp");
        GameObject panelName = UI("PanelName", signUp.transform, false);
        // Texts Tutorial_0..4: title, name, age, OK, and the loading panel's.
        Text[] lang = new Text[5];
        for (int i = 0; i < 3; i++)
            lang[i] = Label("Lang_" + i, panelName.transform);
        InputField inputName = Input("InputName", panelName.transform);
        GameObject ageGo = UI("Age", panelName.transform);
        Dropdown age = ageGo.AddComponent<Dropdown>();
        foreach (string a in new[] { "12", "16", "18", "25", "35", "50" })
            age.options.Add(new Dropdown.OptionData(a));
        age.captionText = Label("AgeCaption", ageGo.transform, "12");
        Button buttonOk = Btn("ButtonOk", panelName.transform);
        buttonOk.interactable = false;
        lang[3] = Label("Lang_3", buttonOk.transform);
        GameObject panelLoad = UI("PanelLoad", signUp.transform, false);
        lang[4] = Label("Lang_4", panelLoad.transform);
        panelLoad.AddComponent<AnimationMenu>();
        EnterName enterName = Add<EnterName>(signUp, "lang", lang, "inputName", inputName, "age", age,
            "buttonOk", buttonOk, "panelName", panelName, "panelLoad", panelLoad);
        inputName.onValueChanged.AddListener(s => enterName.WriteName());
        buttonOk.onClick.AddListener(enterName.OkData);
    }

    static Transform TutPlace(string name, float x)
    {
        Transform t = Obj(name).transform;
        t.position = new Vector3(x, 0f, 0f);
        return t;
    }

    static void TutTrigger(string name, float x, string type)
    {
        GameObject go = Obj(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        Type t = typeof(TriggerTutorial).GetNestedType("Type", BindingFlags.NonPublic);
        Add<TriggerTutorial>(go, "_type", Enum.Parse(t, type));
    }

    static partial void TutorialPrefabs()
    {
        EngineLoop.RegisterPrefab("Tutorial/CanvasTutorial", () =>
        {
            GameObject canvas = UI("CanvasTutorial");
            // A screen-space canvas sits at the screen's centre.
            canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            GameObject panel = UI("HintPanel", canvas.transform);
            GameObject arrowUI = UI("ArrowUI", panel.transform, false);
            arrowUI.AddComponent<Image>();
            Add<TutObj>(canvas, "_rect", panel.GetComponent<RectTransform>(), "text", Label("HintText", panel.transform),
                "arrowUI", arrowUI.transform);
            canvas.AddComponent<AnimationMenu>();
            return canvas;
        });
        EngineLoop.RegisterPrefab("Tutorial/Arrow", () => Obj("Arrow"));
    }
}
