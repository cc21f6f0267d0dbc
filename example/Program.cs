// The host's part: registers the scenes and prefabs, starts with the loading scene, runs frames and
// reads a user's actions from standard input, one a line (see README).
using System;
using System.Collections;
using System.Collections.Generic;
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

    /// <summary>Runs one action line and gives what it prints; a line that can't be run gives one error line.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(words[1], words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    EngineLoop.Frame();
                    return string.Empty;
                case "set":
                    if (GameObject.Find(words[1]) == null && words[1].Contains('.')) SetStatic(words[1], words[2]);
                    else Set(Find(words[1]), words.Length > 2 ? words[2] : string.Empty);
                    EngineLoop.Frame();
                    return string.Empty;
                case "move":
                    float[] xyz = words[2].Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Find(words[1]).transform.position = new Vector3(xyz[0], xyz[1], xyz[2]);
                    EngineLoop.Frame();
                    return string.Empty;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return string.Empty;
                case "scene":
                    if (words.Length > 2) ControlGame._typeGame = (ControlGame.TypeGame)Enum.Parse(typeof(ControlGame.TypeGame), words[2]);
                    SceneManager.LoadSceneAsync(words[1]);
                    EngineLoop.Frame();
                    return string.Empty;
                case "show":
                    return words.Length > 1 ? Inspect(Find(words[1])) : Show();
                case "quit":
                    Application.Quit();
                    return string.Empty;
            }
            return "Unknown action: " + line + Environment.NewLine;
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException || e is OverflowException)
        {
            return "Error: " + line + ": " + e.Message + Environment.NewLine;
        }
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("No active object named " + name);
        return go;
    }

    /// <summary>A button press, or a call that a script missing from this version makes: the method (static
    /// ones too) of the object's scripts, each argument read as its parameter takes it; optional parameters
    /// left out take their defaults.</summary>
    static void Click(string obj, string[] call)
    {
        GameObject go = Find(obj);
        string[] args = call.Skip(1).ToArray();
        bool found = false;
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == call[0] && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly
                    && x.GetParameters().Length >= args.Length && x.GetParameters().Count(q => !q.IsOptional) <= args.Length);
            if (m == null || (found && m.IsStatic)) continue;
            object[] values = m.GetParameters().Select((q, i) => i < args.Length ? Arg(args[i], q.ParameterType) : q.DefaultValue).ToArray();
            found = true;
            try
            {
                if (m.Invoke(m.IsStatic ? null : b, values) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        if (!found) throw new ArgumentException("No method " + call[0] + " taking " + args.Length + " arguments on " + obj);
    }

    /// <summary>An argument as its parameter takes it: an object's name for a Component or GameObject, an enum's value name, a number, true/false.</summary>
    static object Arg(string value, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponent(type);
        if (type == typeof(GameObject)) return Find(value);
        if (type.IsEnum) return Enum.Parse(type, value);
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Sets a static field of a script class (CLASS.FIELD), as the scripts missing from this version do.</summary>
    static void SetStatic(string name, string value)
    {
        int dot = name.LastIndexOf('.');
        Type type = typeof(ControlGame).Assembly.GetType(name.Substring(0, dot)) ?? throw new ArgumentException("No script class " + name.Substring(0, dot));
        FieldInfo f = type.GetField(name.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new ArgumentException("No static field " + name);
        f.SetValue(null, Arg(value, f.FieldType));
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

    /// <summary>One object as an inspector shows it: its position (a UI object's anchored one), each
    /// component's fields of plain types (and of the plain classes they hold), "(off)" when disabled, then
    /// its children.</summary>
    static string Inspect(GameObject go, string indent = "")
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(indent + go.name + (go.activeSelf ? " at " : " (inactive) at ")
            + (go.transform is RectTransform rect ? rect.anchoredPosition.ToString() : go.transform.position.ToString()));
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            sb.AppendLine(indent + "  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (off)" : "") + ": " + string.Join(", ", Values(c, c.GetType(), "")));
        for (int i = 0; i < go.transform.childCount; i++)
            sb.Append(Inspect(go.transform.GetChild(i).gameObject, indent + "  "));
        return sb.ToString();
    }

    static IEnumerable<string> Values(object target, Type type, string prefix)
    {
        for (; type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object v = f.GetValue(target);
                string name = prefix + f.Name.TrimStart('<').Split('>')[0];
                if (v is string || v is ValueType) yield return name + " " + Convert.ToString(v, CultureInfo.InvariantCulture);
                else if (v != null && f.FieldType.IsNested && !(v is UnityEngine.Object))
                    foreach (string value in Values(v, f.FieldType, name + ".")) yield return value;
            }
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
