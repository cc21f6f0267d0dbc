// The host's part: registers the scenes and prefabs, starts with the loading scene, runs frames and
// reads a user's actions from standard input, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            Console.Write(Command(line));
    }

    /// <summary>A fresh start: the scenes and prefabs registered and the first scene loaded.</summary>
    public static void Start(string firstScene = "load")
    {
        EngineLoop.Reset();
        Scenes.Register();
        SceneManager.LoadSceneAsync(firstScene);
        EngineLoop.Frame();
    }

    /// <summary>Runs one action line and gives what it prints.</summary>
    public static string Command(string line)
    {
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return string.Empty;
        switch (w[0])
        {
            case "click":
                Click(w[1], w[2].Split(' ', 2));
                EngineLoop.Frame();
                return string.Empty;
            case "set":
                Set(Find(w[1]), w.Length > 2 ? w[2] : string.Empty);
                EngineLoop.Frame();
                return string.Empty;
            case "move":
                float[] p = w[2].Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Find(w[1]).transform.position = new Vector3(p[0], p[1], p[2]);
                EngineLoop.Frame();
                return string.Empty;
            case "wait":
                EngineLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return string.Empty;
            case "scene":
                if (w.Length > 2) ControlGame._typeGame = (ControlGame.TypeGame)Enum.Parse(typeof(ControlGame.TypeGame), w[2]);
                SceneManager.LoadSceneAsync(w[1]);
                EngineLoop.Frame();
                return string.Empty;
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return string.Empty;
        }
        return "Unknown action: " + line + Environment.NewLine;
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("No active object named " + name);
        return go;
    }

    /// <summary>A button press: the method of the object's script, with its argument read as the method takes it.</summary>
    static void Click(string obj, string[] call)
    {
        GameObject go = Find(obj);
        object arg = null;
        if (call.Length > 1)
        {
            Type type = go.GetComponents<MonoBehaviour>().SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .First(m => m.Name == call[0] && m.GetParameters().Length == 1).GetParameters()[0].ParameterType;
            if (typeof(Component).IsAssignableFrom(type)) arg = Find(call[1]).GetComponent(type);
            else if (type.IsEnum) arg = Enum.Parse(type, call[1]);
            else arg = Convert.ChangeType(call[1], type, CultureInfo.InvariantCulture);
        }
        go.SendMessage(call[0], arg);
    }

    /// <summary>Types into an input field, each character through onValidateInput, or sets a toggle, slider or dropdown.</summary>
    static void Set(GameObject go, string value)
    {
        if (go.GetComponent<InputField>() is InputField input)
        {
            input.text = string.Empty;
            foreach (char c in value)
            {
                char added = input.onValidateInput == null ? c : input.onValidateInput(input.text, input.text.Length, c);
                if (added != '\0') input.text += added;
            }
        }
        else if (go.GetComponent<TMPro.TMP_InputField>() is TMPro.TMP_InputField tmp)
        {
            tmp.text = string.Empty;
            foreach (char c in value)
            {
                char added = tmp.onValidateInput == null ? c : tmp.onValidateInput(tmp.text, tmp.text.Length, c);
                if (added != '\0') tmp.text += added;
            }
        }
        else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value);
        else throw new ArgumentException(go.name + " takes no value");
    }

    /// <summary>Each active object's visible state: texts, fills, interactable buttons, toggles, sliders.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                string state = null;
                if (c is Text t && t.enabled) state = "\"" + t.text + "\"";
                else if (c is TMPro.TMP_Text tm && tm.enabled) state = "\"" + tm.text + "\"";
                else if (c is Image i && i.enabled && i.fillAmount < 1f) state = "fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
                else if (c is Button b && b.enabled) state = b.interactable ? "button" : "button (off)";
                else if (c is Toggle tg && tg.enabled) state = "toggle " + (tg.isOn ? "on" : "off");
                else if (c is Slider s && s.enabled) state = "slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture);
                else if (c is InputField f && f.enabled) state = "input \"" + f.text + "\"";
                else if (c is TMPro.TMP_InputField tf && tf.enabled) state = "input \"" + tf.text + "\"";
                if (state != null) sb.AppendLine(go.name + ": " + state);
            }
        }
        return sb.ToString();
    }
}
