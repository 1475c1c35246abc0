// The player: does Unity's part for the game's scripts. It fills the build list with the scenes,
// loads build index 0, runs frames and takes typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads one command a line until a command or a script sets Engine.quit or standard input
    /// ends.
    /// </summary>
    public static void Main()
    {
        // Opened before Start, so scripts woken inside Engine.Load already find the file's values.
        PlayerPrefs.Open(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json");
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start()
    {
        // The build list must be filled before Load, which looks the scene up by index; index 0 is
        // the start scene.
        Scenes.Register();
        Engine.Load(0);
    }

    public static void Execute(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        // Echoed so the output shows each command ahead of what it caused.
        Engine.Output("> " + line);
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument (words[1] past the end) or a number that float.Parse rejects throws
        // here and is printed, and the loop goes on.
        try
        {
            switch (words[0])
            {
                // For example, wait 1.5 runs Math.Round(1.5 * 60) = 90 frames.
                case "wait": Engine.Run(Number(words[1])); break;
                // Button gives null for a name it does not find, so ?. skips the call after that
                // message.
                case "click": Button(words[1])?.onClick.Invoke(); break;
                // The message goes to the button's parent, under a name made of the button's name
                // plus a suffix.
                case "press": Button(words[1])?.transform.parent.SendMessage(words[1] + "_OnPinterDown"); break;
                case "release": Button(words[1])?.transform.parent.SendMessage(words[1] + "_OnPointerUp"); break;
                case "drag": Drag(words[1], Number(words[2]), Number(words[3])); break;
                case "show": Show(); break;
                case "quit": Engine.quit = true; break;
                default: Engine.Output("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Engine.Output("Error: " + e);
        }
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static Button Button(string name)
    {
        // When several buttons share a name, the first one found is used.
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null) Engine.Output("no active button " + name);
        return button;
    }

    // Drags the object with the mouse: the pointer goes down, moves by dx, dy and is let go.
    static void Drag(string name, float dx, float dy)
    {
        var target = GameObject.Find(name);
        if (target == null)
        {
            Engine.Output("no active object " + name);
            return;
        }
        var data = new PointerEventData();
        target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
        // One frame runs after the pointer goes down and another after the move, so Update methods
        // see each state before OnDrag; the pointer stays at the moved position afterwards.
        Engine.Frame();
        var start = Input.mousePosition;
        Input.mousePosition = new Vector3(start.x + dx, start.y + dy, start.z);
        Engine.Frame();
        target.GetComponent<IDragHandler>()?.OnDrag(data);
        target.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
    }

    static void Show()
    {
        Engine.Output("scene " + SceneManager.GetActiveScene().name);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string path = t.name;
            // Walks up the parents to build a path such as Canvas/HUD/Health.
            for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            var text = t.GetComponent<Text>();
            var slider = t.GetComponent<Slider>();
            // A Text wins over Button and Slider on the same object; objects with none of the
            // three are not printed.
            if (text != null) Engine.Output("  " + path + ": " + text.text);
            else if (t.GetComponent<Button>() != null) Engine.Output("  " + path + " [button]");
            else if (slider != null) Engine.Output("  " + path + " = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        // These are the labels OnGUI added during the last frame, since Frame clears them before
        // each OnGUI pass.
        foreach (var label in Engine.labels) Engine.Output("  label: " + label.text);
    }
}
