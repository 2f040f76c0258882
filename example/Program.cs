// The host's part, in place of the Unity player: builds the scenes in code (Scenes.cs), loads the
// main menu and plays typed commands, one frame after each, printing the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Builders must be registered before the first Load, which looks the scene number up among
        // them; scene 0 is the main menu.
        Scenes.Register();
        Driver.Load(0);
        string line;
        // Reading stops when a script calls Application.Quit, which sets Driver.quit, or when
        // input ends and ReadLine returns null.
        while (!Driver.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    /// <summary>Plays one command: press, slide, click, key escape, wait or show. Returns what it prints.</summary>
    public static string Run(string line)
    {
        // Runs of spaces are dropped, so "press   Play" still gives two words. A blank line gives
        // no words and a null command, which falls through to the unknown-command reply.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = w.FirstOrDefault(), said = "";
        // wait plays its own frames: the seconds divided by the frame step, rounded. So "wait 1"
        // at a step of 0.02 plays 50 frames, and no extra frame follows.
        if (command == "wait" && w.Length == 2)
        {
            Driver.Wait(Number(w[1]));
            return "";
        }
        if (command == "press" && w.Length == 2)
        {
            Selectable control = Find<Selectable>(w[1]);
            if (control == null) return "no " + w[1] + " in play\n";
            // Press refuses a control that is not interactable or not active in the hierarchy; the
            // refusal is still followed by one frame.
            if (!Driver.Press(control)) said = w[1] + " can't be pressed now\n";
        }
        else if (command == "slide" && w.Length == 3)
        {
            Slider slider = Find<Slider>(w[1]);
            if (slider == null) return "no slider " + w[1] + " in play\n";
            slider.value = Number(w[2]);
        }
        else if (command == "click" && w.Length == 3)
            Driver.Click(new Vector3(Number(w[1]), Number(w[2])));
        else if (command == "key" && w.Length == 2 && w[1] == "escape")
            Driver.Key(KeyCode.Escape);
        else if (command != "show")
            return "unknown command: " + line + "\n";
        // Each accepted command, show included, plays exactly one frame. A press or click
        // therefore takes effect before anything is printed.
        Driver.Frame();
        return command == "show" ? Screen() : said;
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same on any locale; text that is not a number throws
    /// and is not caught here.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Inactive objects are searched too, so a hidden control is still found and then refused by
    /// Press. The first object in creation order with that name and component wins.
    /// </summary>
    private static T Find<T>(string name) where T : Component =>
        Driver.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>One line for each active object that shows something.</summary>
    private static string Screen()
    {
        StringBuilder screen = new StringBuilder("--- screen ---\n");
        foreach (GameObject o in Driver.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            Transform parent = o.transform.parent;
            // A text whose parent is a control is left out here, because it is printed below as
            // that control's label.
            if (text != null && (parent == null || parent.GetComponent<Selectable>() == null))
                screen.AppendLine(o.name + ": " + text.text);
            Selectable control = o.GetComponent<Selectable>();
            if (control != null)
                screen.AppendLine("[" + o.name + "] " + (control.interactable ? "on" : "off") + " " + control switch
                {
                    Toggle toggle => toggle.isOn.ToString(),
                    Slider slider => slider.value + "/" + slider.maxValue,
                    _ => control.GetComponentInChildren<Text>()?.text
                });
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            if (sprite != null)
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##}) {3}", o.name,
                    o.transform.position.x, o.transform.position.y, ColorName(sprite.color)));
            Animator animator = o.GetComponent<Animator>();
            // An animator is listed only when it has a trigger set or a bool that is true. The
            // true bools come first, then the triggers.
            if (animator != null && (animator.triggers.Count > 0 || animator.bools.ContainsValue(true)))
                screen.AppendLine(o.name + " animator: " +
                    string.Join(", ", animator.bools.Where(b => b.Value).Select(b => b.Key).Concat(animator.triggers)));
            AudioSource audio = o.GetComponent<AudioSource>();
            if (audio != null && audio.enabled && audio.isPlaying && audio.clip != null)
                screen.AppendLine(o.name + " plays " + audio.clip.name);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Colours are compared field by field, alpha included, so a half-transparent red such as (1,
    /// 0, 0, 0.5) prints as "tinted".
    /// </summary>
    private static string ColorName(Color c) =>
        c.Equals(Color.black) ? "black" : c.Equals(Color.red) ? "red" : c.Equals(Color.green) ? "green" : c.Equals(Color.white) ? "white" : "tinted";
}
