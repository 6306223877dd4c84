// The host's typed input: clicks, typing, sliders and toggles, pointer enter and exit, waiting,
// the engine's animation events, and a look at the visible texts and sounds under a path.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Runs one typed line and returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // At most three parts are split off, so the value after the path keeps its inner spaces:
        // "type Form/Name hello world" gives "type", "Form/Name" and "hello world".
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return string.Empty;
        }
        // Commands without a value see an empty arg.
        string arg = parts.Length > 2 ? parts[2] : string.Empty;
        // wait and quit need no path, so they are handled before the usage check and the lookup.
        switch (parts[0])
        {
            case "wait":
                // The seconds are parsed in invariant culture, so "0.5" reads the same on any
                // locale.
                Engine.RunFor(float.Parse(parts[1], CultureInfo.InvariantCulture));
                return string.Empty;
            case "quit":
                Application.Quit();
                return string.Empty;
        }
        if (parts.Length < 2)
        {
            return "usage: click|type|set|enter|exit|send|show PATH [VALUE], wait SECONDS, quit";
        }
        // A path that finds nothing returns a message and runs no command.
        GameObject target = Engine.FindAny(parts[1]);
        if (target == null)
        {
            return "not found: " + parts[1];
        }
        switch (parts[0])
        {
            case "click":
                Engine.Click(target);
                break;
            case "type":
                target.GetComponent<InputField>().text = arg;
                break;
            // The same verb serves both controls: a Slider takes a number such as "0.75", and
            // anything else is treated as a Toggle taking "true" or "false".
            case "set":
                if (target.GetComponent<Slider>() != null)
                {
                    target.GetComponent<Slider>().value = float.Parse(arg, CultureInfo.InvariantCulture);
                }
                else
                {
                    target.GetComponent<Toggle>().isOn = bool.Parse(arg);
                }
                break;
            case "enter":
                Engine.PointerEnter(target);
                break;
            case "exit":
                Engine.PointerExit(target);
                break;
            case "send":
                // The value is the method name passed to SendMessage on the target.
                target.SendMessage(arg);
                break;
            // show returns its listing at once and skips the frame step below.
            case "show":
                StringBuilder output = new StringBuilder();
                Show(target.transform, parts[1], output);
                return output.ToString();
            default:
                return "unknown command: " + parts[0];
        }
        // Every command that reaches here ends by stepping one frame of 1/30 s; unknown commands,
        // show, wait and quit return earlier without it.
        Engine.Frame(1f / 30f);
        return string.Empty;
    }

    /// <summary>
    /// Walks the tree depth first and prints one line per visible part of each object, labelled by
    /// a path built from the child names. Only the object's own active flag is checked, so a target
    /// under an inactive parent is still listed, while an inactive object hides its whole subtree.
    /// </summary>
    static void Show(Transform t, string path, StringBuilder output)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        InputField input = t.GetComponent<InputField>();
        Button button = t.GetComponent<Button>();
        Toggle toggle = t.GetComponent<Toggle>();
        Slider slider = t.GetComponent<Slider>();
        Image image = t.GetComponent<Image>();
        Animator animator = t.GetComponent<Animator>();
        AudioSource audio = t.GetComponent<AudioSource>();
        // Empty texts are left out, just as images without a sprite and animators without a
        // current clip are.
        if (text != null && text.text != string.Empty)
        {
            output.AppendLine(path + ": " + text.text);
        }
        if (input != null)
        {
            output.AppendLine(path + " [input" + (input.interactable ? "" : ", locked") + "]: " + input.text);
        }
        if (button != null)
        {
            output.AppendLine(path + " [button" + (button.interactable ? "" : ", disabled") + "]");
        }
        if (toggle != null)
        {
            output.AppendLine(path + (toggle.isOn ? " [x]" : " [ ]"));
        }
        if (slider != null)
        {
            output.AppendLine(path + " [slider]: " + slider.value.ToString(CultureInfo.InvariantCulture));
        }
        if (image != null && image.sprite != null)
        {
            output.AppendLine(path + " [image]: " + image.sprite.name);
        }
        if (animator != null && animator.currentClip != null)
        {
            output.AppendLine(path + " [animator]: " + animator.currentClip);
        }
        if (audio != null)
        {
            // Audio shows its mute state and the last clip with its play count, or "nothing
            // played".
            output.AppendLine(path + " [audio" + (audio.mute ? ", muted" : "") + "]: " + (audio.lastPlayed != null ? audio.lastPlayed.name + ", played " + audio.plays : "nothing played"));
        }
        foreach (Transform child in t)
        {
            Show(child, path + "/" + child.name, output);
        }
    }
}
