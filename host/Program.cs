using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the game. It loads the main scene through the game's SceneLoader, runs
/// frames of fixed game time and turns typed commands into taps, keys, drags and button clicks.
/// </summary>
public static class Host
{
    static Dictionary<FieldInfo, object> statics;

    public static bool HasQuit { get; private set; }

    static Host()
    {
        Application.quitting += Quit;
    }

    public static int Main(string[] args)
    {
        string prefs = "playerprefs.json";
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        Launch(prefs, seed);
        string line;
        while (!HasQuit && (line = Console.ReadLine()) != null) Run(line);
        if (!HasQuit) Quit();
        return 0;
    }

    /// <summary>A new launch: the game's static state as at start, the saved prefs, a boot scene whose
    /// SceneLoader loads the main scene.</summary>
    public static void Launch(string prefsPath, int seed)
    {
        IEnumerable<FieldInfo> fields = typeof(GameData).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (statics == null) statics = fields.ToDictionary(f => f, f => f.GetValue(null));
        foreach (KeyValuePair<FieldInfo, object> field in statics) field.Key.SetValue(null, field.Value);
        HasQuit = false;
        PlayerPrefs.path = prefsPath;
        Engine.Reset(seed);
        Engine.AddScene(0, MainScene.Build);
        SceneLoader loader = null;
        Engine.Build(() => loader = new GameObject("Loading").AddComponent<SceneLoader>());
        Engine.Frame(loader.StartBattleScene);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The application loses focus and quits; the prefs file is written.</summary>
    public static void Quit()
    {
        if (HasQuit) return;
        HasQuit = true;
        foreach (MonoBehaviour b in Engine.All<MonoBehaviour>().ToList()) Engine.Call(b, "OnApplicationFocus", false);
        PlayerPrefs.Save();
        Console.WriteLine("Quit");
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.step) && !HasQuit; i++) Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "tap":
                    Input.PressMouseButton(0);
                    Engine.Frame();
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    break;
                case "drag": Drag(int.Parse(words[1]), words[2]); break;
                case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
                case "show": Console.Write(Show()); break;
                case "quit": Quit(); break;
                default: Console.WriteLine("Commands: wait S, tap, key NAME, drag A B|trash, click Component.Method [ARG], show, quit"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
        {
            Console.WriteLine("Bad command: " + line);
        }
    }

    /// <summary>Drags the gun of a slot onto another slot or the trash, in Unity's order of events.</summary>
    static void Drag(int from, string to)
    {
        GameObject item = MainScene.Slots.GetChild(from).GetComponent<Slot>().Item;
        if (!item || !item.activeInHierarchy)
        {
            Console.WriteLine("Slot " + from + (item ? " holds a gun not yet shown" : " is empty"));
            return;
        }
        Component target = to == "trash" ? MainScene.Trash : (Component)MainScene.Slots.GetChild(int.Parse(to)).GetComponent<Slot>();
        ItemDragHandler handler = item.GetComponent<ItemDragHandler>();
        PointerEventData pointer = new PointerEventData { position = target.transform.position };
        Engine.Frame(() =>
        {
            Input.mousePosition = target.transform.position;
            handler.OnBeginDrag(pointer);
            handler.OnDrag(pointer);
            ((IDropHandler)target).OnDrop(pointer);
            handler.OnEndDrag(pointer);
        });
    }

    /// <summary>What a UI button, toggle or value field does: a button that carries the call is clicked,
    /// unless it can't be; otherwise the method is called with the argument.</summary>
    static void Click(string call, string argument)
    {
        string[] parts = call.Split('.');
        string[] type = parts[0].Split('#');
        List<MonoBehaviour> found = Engine.All<MonoBehaviour>().Where(b => b.GetType().Name == type[0]).ToList();
        int index = type.Length > 1 ? int.Parse(type[1]) - 1 : 0;
        if (index >= found.Count)
        {
            Console.WriteLine("No active " + parts[0]);
            return;
        }
        MonoBehaviour target = found[index];
        Button button = Engine.Objects(true).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b && Carries(b, target, parts[1]));
        if (button)
        {
            if (button.isActiveAndEnabled && button.interactable) Engine.Frame(() => button.OnPointerClick(new PointerEventData()));
            else Console.WriteLine(button.name + (button.isActiveAndEnabled ? " is not interactable" : " is not shown"));
            return;
        }
        MethodInfo method = Engine.FindMethod(target.GetType(), parts[1], argument == null ? 0 : 1);
        if (method == null)
        {
            Console.WriteLine("No method " + call + (argument == null ? "()" : "(ARG)"));
            return;
        }
        object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        Engine.Frame(() => Engine.Call(target, parts[1], args ?? new object[0]));
    }

    static bool Carries(Button button, UnityEngine.Object target, string method)
    {
        for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
            if (button.onClick.GetPersistentTarget(i) == target && button.onClick.GetPersistentMethodName(i) == method) return true;
        return false;
    }

    /// <summary>The screen as text: active texts and buttons in hierarchy order.</summary>
    public static string Show()
    {
        var lines = new List<string>();
        foreach (GameObject g in Engine.Objects())
        {
            string path = PathOf(g);
            Text text = g.GetComponent<Text>();
            TextMesh mesh = g.GetComponent<TextMesh>();
            Button button = g.GetComponent<Button>();
            if (text && text.enabled) lines.Add(path + ": " + text.text);
            if (mesh) lines.Add(path + ": " + mesh.text);
            if (button) lines.Add(path + ": " + (button.interactable ? "interactable" : "not interactable"));
        }
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    /// <summary>The object's names from its root down, such as "Canvas/BattleUI/PlayerHp".</summary>
    public static string PathOf(GameObject g)
    {
        return g.transform.parent ? PathOf(g.transform.parent.gameObject) + "/" + g.name : g.name;
    }
}
