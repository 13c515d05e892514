// The start: does the Unity host's part. Loads the Menu scene, runs frames, and reads one command a line
// from standard input: click PATH, press PATH, release PATH, type PATH TEXT, key KEY, wait SECONDS, show [PATH], quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const float FramesAfterCommand = 0.3f;

    static void Main()
    {
        GameScenes.Register();
        Host.LoadSceneNow("Menu");
        Host.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            string command = words[0];
            if (command == "quit")
                break;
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
            case "type": Find(path).GetComponent<Text>().text = rest ?? ""; break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), path, true);
                Input.Press(key);
                Host.Step();
                Input.Release(key);
                break;
            case "wait": Host.Run(float.Parse(path, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "show": Show(path); return;
            default: Console.WriteLine("unknown command: " + command); return;
        }
        Host.Run(FramesAfterCommand);
    }

    static GameObject Find(string path)
    {
        GameObject go = path == null ? null : Host.FindPath(path);
        if (go == null)
            throw new ArgumentException("no object at " + path);
        return go;
    }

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
        var data = new PointerEventData();
        foreach (Component c in go.GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler d)
                d.OnPointerDown(data);
            if (!down && c is IPointerUpHandler u)
                u.OnPointerUp(data);
        }
    }

    static void Show(string path)
    {
        var roots = path == null ? Host.Roots() : new[] { Find(path) };
        foreach (GameObject root in roots.ToList())
            foreach (Text text in root.GetComponentsInChildren<Text>())
                if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine(Host.PathOf(text.transform) + ": " + text.text);
    }
}
