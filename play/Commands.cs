// Stand-in for the engine's player: the typed commands, fed to the engine as input, and the screen
// printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command; false once the program should end.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault()?.ToLowerInvariant())
        {
            case null:
                break;
            case "show":
                Engine.Output(Show());
                break;
            case "wait":
                Frames((int)Math.Round(Number(words[1]) * 60));
                break;
            case "click":
                Click(Point(words, 1), words.Length > 3 && words[3] == "shift");
                break;
            case "drag":
                Drag(Point(words, 1), Point(words, 3));
                break;
            case "key" when words.Length > 1 && words[1] == "escape":
                Input.cancelHeld = true;
                Frames(1);
                Input.cancelHeld = false;
                Frames(1);
                break;
            case "press":
                int nth = words.Length > 2 && int.TryParse(words[^1], out int n) ? n : 0;
                Press(string.Join(' ', words[1..(nth > 0 ? ^1 : ^0)]), Math.Max(nth, 1));
                Frames(1);
                break;
            case "set":
                Set(words[1], words[2]);
                Frames(1);
                break;
            case "quit":
                return false;
            default:
                Engine.Output("Unknown command: " + line);
                break;
        }
        return !Application.quitRequested;
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static Vector3 Point(string[] words, int at) => new Vector3(Number(words[at]), Number(words[at + 1]), 0);

    private static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Frame();
    }

    private static void Click(Vector3 at, bool shift)
    {
        if (shift) Input.heldKeys.Add(KeyCode.LeftShift);
        Drag(at, at);
        Input.heldKeys.Clear();
    }

    private static void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        Input.mouseHeld = true;
        Frames(1);
        const int steps = 10;
        for (int i = 1; i <= steps && !from.Equals(to); i++)
        {
            Input.mousePosition = from + (to - from) * ((float)i / steps);
            Frames(1);
        }
        Input.mouseHeld = false;
        Frames(1);
    }

    private static void Press(string name, int nth) => Engine.Frame(() =>
    {
        Button button = Named<Button>(name).Skip(nth - 1).FirstOrDefault();
        if (button == null) Engine.Output("No button " + name);
        else if (!button.enabled) Engine.Output(name + " is disabled");
        else button.onClick.Invoke();
    });

    private static void Set(string name, string value) => Engine.Frame(() =>
    {
        Behaviour control = Named<Behaviour>(name).FirstOrDefault(c => c is Slider || c is Toggle || c is Dropdown);
        if (control == null) Engine.Output("No control " + name);
        else if (!control.enabled) Engine.Output(name + " is disabled");
        else if (control is Slider slider) slider.value = Number(value);
        else if (control is Toggle toggle) toggle.isOn = value == "on";
        else ((Dropdown)control).value = int.Parse(value);
    });

    private static IEnumerable<T> Named<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().Where(c => string.Equals(c.gameObject.name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The scene's name, then a line for each active object with something visible.</summary>
    public static string Show()
    {
        var screen = new StringBuilder("Screen: " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Describe(root, 0, screen);
        return screen.ToString();
    }

    private static void Describe(GameObject shown, int depth, StringBuilder screen)
    {
        if (!shown.activeSelf) return;
        var parts = new List<string>();
        foreach (Component c in shown.transform.GetComponents<Component>())
        {
            switch (c)
            {
                case Collider2D collider when collider.enabled:
                    parts.Add("collider");
                    break;
                case SpriteRenderer sprite when sprite.enabled && sprite.sprite != null:
                    parts.Add($"sprite {sprite.sprite.name} {sprite.color}");
                    break;
                case TextMeshPro text when text.enabled && text.text != "":
                    parts.Add($"text \"{text.text.Replace("\n", "\\n")}\" {text.color}");
                    break;
                case Image image:
                    parts.Add($"image {image.color}");
                    break;
                case Slider slider:
                    parts.Add(FormattableString.Invariant($"slider {slider.value:0.##} ({slider.minValue} to {slider.maxValue})"));
                    break;
                case Toggle toggle:
                    parts.Add("toggle " + (toggle.isOn ? "on" : "off"));
                    break;
                case Dropdown dropdown:
                    parts.Add($"dropdown {dropdown.value}: {dropdown.options[dropdown.value].text}");
                    break;
                case Button:
                    parts.Add("button");
                    break;
                case ParticleSystem particles when particles.IsAlive():
                    parts.Add("particles");
                    break;
            }
            if (c is Behaviour control && (control is Slider || control is Dropdown || control is Toggle || control is Button) && !control.enabled)
                parts.Add("disabled");
        }
        if (parts.Count > 0)
        {
            Vector3 at = Camera.main != null && !(shown.transform is RectTransform)
                ? Camera.main.WorldToScreenPoint(shown.transform.position) : shown.transform.position;
            screen.Append('\n').Append(' ', depth * 2).Append(FormattableString.Invariant($"{shown.name} at ({at.x:0}, {at.y:0}): ")).Append(string.Join(", ", parts));
        }
        foreach (Transform child in shown.transform) Describe(child.gameObject, depth + 1, screen);
    }
}
