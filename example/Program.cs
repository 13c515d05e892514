// The start: does the Unity host's part. Loads the Menu scene, runs frames, and reads one command a line
// from standard input: click PATH, press PATH, release PATH, drag PATH DX DY, type PATH TEXT, key KEY, wait SECONDS,
// show [PATH], quit. With the argument "designer", the tester's switch shows the world map's designer tool box.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input, one command per line. The loop runs until input ends or a
/// line starts with quit.
/// </summary>
static class Program
{
    /// <summary>
    /// Game time run after click, press, release, drag, type and key so their effects can play out
    /// before the next line is read. The wait, show and unknown branches return before it.
    /// </summary>
    const float SecondsAfterCommand = 0.3f;

    static void Main(string[] args)
    {
        // Turned on only when some argument is exactly "designer", and set before any scene is
        // loaded.
        TesterComp.Ins.showDesignerToolBox = args.Contains("designer");
        GameScenes.Register();
        Host.LoadSceneNow("Menu");
        // One second of frames after the Menu loads, before the first command is read.
        Host.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most three parts, so TEXT keeps its spaces. For example, "type
            // Panel/Name hello world" gives "type", "Panel/Name" and "hello world". For drag, the
            // third part is the whole "DX DY" string.
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            string command = words[0];
            if (command == "quit")
                break;
            // Any exception from a command prints one "error:" line and reading goes on. The
            // frames after the command are then not run.
            try
            {
                Run(command, words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static void Run(string command, string path, string rest)
    {
        switch (command)
        {
            case "click": Click(Find(path)); break;
            case "press": Pointer(Find(path), true); break;
            case "release": Pointer(Find(path), false); break;
            case "drag": Drag(Find(path), rest); break;
            // Sets the Text directly, and a missing TEXT gives an empty string. An object without
            // a Text component ends in an error line.
            case "type": Find(path).GetComponent<Text>().text = rest ?? ""; break;
            case "key":
                // The key's name is matched case-insensitively, so "space" gives KeyCode.Space. It
                // stays down for one host step and is then released.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), path, true);
                Input.Press(key);
                Host.Step();
                Input.Release(key);
                break;
            // Parsed with the invariant culture, so "0.5" works in any locale.
            case "wait": Host.Run(float.Parse(path, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "show": Show(path); return;
            default: Console.WriteLine("unknown command: " + command); return;
        }
        Host.Run(SecondsAfterCommand);
    }

    /// <summary>
    /// A command given without a PATH also ends here, as "no object at ".
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject go = path == null ? null : Host.FindPath(path);
        if (go == null)
            throw new ArgumentException("no object at " + path);
        return go;
    }

    /// <summary>
    /// Only a shown object can be clicked. A Button wins over a Toggle on the same object. A Toggle
    /// is only ever switched on, never off.
    /// </summary>
    static void Click(GameObject go)
    {
        if (!go.activeInHierarchy)
            throw new InvalidOperationException(go.name + " is not shown");
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
        else if (toggle != null && toggle.interactable)
            toggle.isOn = true;
        else
            throw new InvalidOperationException(go.name + " cannot be clicked");
    }

    static void Pointer(GameObject go, bool down)
    {
        // One event object with default fields is shared by every handler on the object.
        var data = new PointerEventData();
        foreach (Component c in Handlers(go, down ? typeof(IPointerDownHandler) : typeof(IPointerUpHandler), "press"))
        {
            if (down)
                ((IPointerDownHandler)c).OnPointerDown(data);
            else
                ((IPointerUpHandler)c).OnPointerUp(data);
        }
    }

    // "DX DY": the drag's delta in screen points.
    static void Drag(GameObject go, string delta)
    {
        // "12 -4" gives [12, -4]. Any other count of numbers is an error, and a word that is not a
        // number fails the parse.
        float[] d = (delta ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        if (d.Length != 2)
            throw new ArgumentException("drag takes PATH DX DY");
        // Only the delta is set, and only OnDrag is called; no begin or end of drag is sent.
        var data = new PointerEventData { delta = new Vector2(d[0], d[1]) };
        foreach (Component c in Handlers(go, typeof(IDragHandler), "drag"))
            ((IDragHandler)c).OnDrag(data);
    }

    /// <summary>
    /// Looks only at components on the object itself, not its children. The word in what names the
    /// gesture in the error, as in "Button takes no drag".
    /// </summary>
    static Component[] Handlers(GameObject go, Type handler, string what)
    {
        if (!go.activeInHierarchy)
            throw new InvalidOperationException(go.name + " is not shown");
        // Keeps the components that implement the given interface, so one object can hold several
        // handlers.
        Component[] handlers = go.GetComponents<Component>().Where(handler.IsInstanceOfType).ToArray();
        if (handlers.Length == 0)
            throw new InvalidOperationException(go.name + " takes no " + what);
        return handlers;
    }

    static void Show(string path)
    {
        // Without a PATH, every root is listed. The roots are copied to a list before walking
        // them.
        var roots = path == null ? Host.Roots() : new[] { Find(path) };
        foreach (GameObject root in roots.ToList())
        {
            // For each root, all shown non-empty texts come first, then its shown sliders.
            foreach (Text text in root.GetComponentsInChildren<Text>())
                if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine(Host.PathOf(text.transform) + ": " + text.text);
            foreach (Slider slider in root.GetComponentsInChildren<Slider>())
                if (slider.gameObject.activeInHierarchy)
                    Console.WriteLine(Host.PathOf(slider.transform) + ": " + slider.value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
