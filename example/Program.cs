// The start: plays Unity's part for the game. It loads the boot scene, then runs frames of one fixed
// step and feeds the commands read from standard input, one a line, until Application.Quit or the end.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        start(args.Length > 0 ? args[0] : "game.prefs");
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            command(line);
        }
    }

    /// <summary>Starts the game afresh with the saved progress in the prefs file (none when null).</summary>
    public static void start(string prefsPath)
    {
        Engine.reset();
        PlayerPrefs.load(prefsPath);
        Scenes.setup();
        Engine.load("boot");
    }

    public static void command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.step) && !Application.quit; i++) frame();
                break;
            case "click":
                click(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "touch":
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), 0f) } };
                frame();
                break;
            case "key":
                Input.keys.Add(Enum.Parse<KeyCode>(w[1], true));
                frame();
                break;
            case "show":
                show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void frame()
    {
        Engine.frame();
        Input.touches = new Touch[0];
        Input.keys.Clear();
    }

    /// <summary>A button press, as its onClick would: the public method on the object or the nearest parent that has it.</summary>
    static void click(string name, string method, string arg)
    {
        GameObject go = Engine.objects.Find(o => o != null && o.name == name && (method == "SetActive" || o.activeInHierarchy));
        Button button = go?.GetComponent<Button>();
        if (go == null || (button != null && !(button.enabled && button.interactable)))
        {
            Console.WriteLine(name + " can't be pressed");
            return;
        }
        if (method == "SetActive")
        {
            go.SetActive(arg == "true");
            return;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour c in t.gameObject.GetComponents<MonoBehaviour>())
            {
                if (c.GetType().GetMethod(method) == null) continue;
                Engine.call(c, method);
                return;
            }
        }
        Console.WriteLine(name + " has no " + method);
    }

    /// <summary>Whether a UI object lies on the screen, 1000 units wide, where the level pages slide.</summary>
    static bool onScreen(Transform t)
    {
        float x = 0f;
        for (; t != null; t = t.parent) x += t is RectTransform r ? r.anchoredPosition.x : 0f;
        return Math.Abs(x) < 500f;
    }

    /// <summary>Prints what the screen shows.</summary>
    static void show()
    {
        Console.WriteLine("scene: " + Engine.sceneName);
        foreach (GameObject go in Engine.objects)
        {
            if (go == null || !go.activeInHierarchy || !onScreen(go.transform)) continue;
            string line = "";
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            Animator animator = go.GetComponent<Animator>();
            if (text != null) line += " \"" + text.text + "\"";
            if (image != null) line += " image " + image.color;
            if (button != null) line += button.enabled && button.interactable ? " button" : " button (locked)";
            if (animator != null && animator.lastTrigger != "") line += " animation " + animator.lastTrigger;
            if (line != "") Console.WriteLine(go.name + ":" + line);
        }
        Console.WriteLine("gems: " + UnityEngine.Object.FindObjectsOfType<Gem>().Length + ", crystals: " + UnityEngine.Object.FindObjectsOfType<Crystal>().Length
            + ", shots: " + UnityEngine.Object.FindObjectsOfType<AttackObj>().Length);
    }
}
