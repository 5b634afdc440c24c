/*
 * Reads the active scene as text and plays it from the console. Player walks every active object
 * under the scene roots, turns each one's UI and render components into a short line, and finds
 * buttons or toggles by their object name to act on them. Main registers the scene builders before
 * loading "menu", prints the screen once, then reads one command per line until input ends, "quit"
 * is typed or the application raises quitting. Each action then runs a frame through Engine, so
 * the printed screen reflects what the listeners did.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's side of the console: what is on screen, and clicks, toggles and waiting.
/// </summary>
public static class Player
{
    /// <summary>
    /// Instantiated copies carry a "(Clone)" suffix, so "GalleryItem(Clone)" becomes "GalleryItem"
    /// and can be typed as it appears on screen.
    /// </summary>
    static string Name(GameObject g) => g.name.Replace("(Clone)", "");

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips inactive objects, so hidden panels and
    /// their children are left out. Objects come in hierarchy order, which is also the order Click
    /// counts in.
    /// </summary>
    static IEnumerable<GameObject> Shown() => SceneManager.GetActiveScene().GetRootGameObjects()
        .SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

    /// <summary>
    /// Prints up to two decimals with a dot in any locale: 0.456 gives "0.46" and 3.0 gives "3".
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    public static string Screen()
    {
        var lines = new List<string>();
        foreach (var g in Shown())
        {
            var parts = new List<string>();
            // Labels with empty text are skipped, so blank labels add nothing.
            if (g.GetComponent<Text>() is Text text && text.text != "") parts.Add("\"" + text.text + "\"");
            if (g.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "[button]" : "[button, disabled]");
            if (g.GetComponent<Toggle>() is Toggle toggle) parts.Add(toggle.isOn ? "on" : "off");
            if (g.GetComponent<Slider>() is Slider slider) parts.Add(Number(slider.value) + "/" + Number(slider.maxValue));
            // An Image without a sprite shows as "image". Fill appears only when below 1: a
            // half-full bar without a sprite prints "image fill 0.5".
            if (g.GetComponent<Image>() is Image image) parts.Add((image.sprite ? image.sprite.name : "image") + (image.fillAmount < 1 ? " fill " + Number(image.fillAmount) : ""));
            if (g.GetComponent<Animator>() is Animator animator)
                parts.AddRange(animator.parameters.Where(p => p.type == AnimatorControllerParameterType.Float).Select(p => p.name + "=" + Number(animator.GetFloat(p.name))));
            // Disabled renderers stay off the screen, so an enemy's sign shows only once its
            // renderer is enabled.
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled && sprite.sprite) parts.Add(sprite.sprite.name);
            // Objects with nothing to describe get no line at all.
            if (parts.Count > 0) lines.Add(Name(g) + ": " + string.Join(" ", parts));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Clicks the n-th active button of that name, as a player would, then runs a frame.</summary>
    public static string Click(string name, int n = 1)
    {
        // n counts from 1 among objects of that name that have a Button. Skip ignores zero or
        // negative counts, so n of 0 acts like 1.
        var button = Shown().Where(g => Name(g) == name).Select(g => g.GetComponent<Button>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
        if (button == null) return "No button " + name + (n > 1 ? " " + n : "") + " on screen";
        // A disabled button is refused, the same as for a player.
        if (!button.interactable) return name + " is disabled";
        button.onClick.Invoke();
        Engine.Frame();
        // Null means success. Main prints nothing for it.
        return null;
    }

    public static string Toggle(string name)
    {
        // Takes the first toggle of that name. Toggle has no index argument, unlike Click.
        var toggle = Shown().Where(g => Name(g) == name).Select(g => g.GetComponent<Toggle>()).FirstOrDefault(t => t != null);
        if (toggle == null) return "No toggle " + name + " on screen";
        // Setting isOn raises onValueChanged when the value changes. The menu's difficulty toggles
        // rely on this to switch the others off.
        toggle.isOn = !toggle.isOn;
        Engine.Frame();
        return null;
    }
}

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // The flag ends the loop after the current command when anything quits the application.
        Application.quitting += () => quit = true;
        // Must come before LoadScene, because it creates the shared assets and registers the
        // "menu" builder.
        Scenes.Register();
        SceneManager.LoadScene("menu");
        Engine.Frame();
        Console.WriteLine(Player.Screen());
        while (!quit)
        {
            Console.Write("> ");
            var line = Console.ReadLine();
            // ReadLine returns null at end of input, which ends the session.
            if (line == null) break;
            // Repeated spaces produce no empty words, so "click  Next" still works.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string answer;
            // A click index that is missing or not a number means 1. Wait seconds are read with a
            // dot, as in "0.5". A wait with an unreadable number, or a click or toggle without a
            // name, falls through to the usage message.
            if (words[0] == "quit") break;
            else if (words[0] == "screen") answer = Player.Screen();
            else if (words[0] == "click" && words.Length > 1) answer = Player.Click(words[1], words.Length > 2 && int.TryParse(words[2], out int n) ? n : 1);
            else if (words[0] == "toggle" && words.Length > 1) answer = Player.Toggle(words[1]);
            else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { Engine.Run(seconds); answer = null; }
            else answer = "Unknown command: " + line.Trim() + " (click NAME [N], toggle NAME, wait SECONDS, screen, quit)";
            if (answer != null) Console.WriteLine(answer);
        }
    }
}
