/*
 * Drives the game from text commands. Start resets the engine, registers the scenes and builds
 * scene 0, and must run before any Run. Run splits a line into a command word, the rest of the
 * line as a name, and the other words as numbers. It then fakes input by setting Input's pointer,
 * button or touch state and stepping Engine frames so the scripts react. wait runs as many frames
 * as its seconds fill, show only reads an object's state, and a command with missing or unreadable
 * arguments is reported as unknown.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine player's part: runs the frames and hands in the typed input, one command a line.
/// </summary>
public static class Host
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>Registers the scenes and builds scene 0.</summary>
    public static void Start()
    {
        // Reset comes first so a repeated Start begins with no objects, invokes or saved prefs.
        // Scenes must be registered before LoadLevel, which only logs an error for an unknown
        // index.
        Engine.Reset();
        Scenes.Register();
        Engine.LoadLevel(0);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Seconds become whole frames: at the default step of 1/30 s, wait 0.5 gives 15 frames,
        // and anything under half a step rounds to none.
        Frames((int)Math.Round(seconds / Engine.step));
    }

    public static void Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The name is everything after the command word with its inner spaces kept, so "click Main
        // Camera" looks up "Main Camera".
        string name = line.Trim().Substring(words[0].Length).Trim();
        // A word that isn't a number becomes NaN instead of being dropped, so the positions stay
        // fixed; each command checks only the numbers it uses.
        float[] numbers = words.Skip(1).Select(w => { float f; return float.TryParse(w, NumberStyles.Float, Invariant, out f) ? f : float.NaN; }).ToArray();
        switch (words[0])
        {
            case "click":
                if (words.Length < 2) break;
                GameObject go = GameObject.Find(name);
                if (!go || !Camera.main) { Console.WriteLine("No active object " + name); return; }
                // The pointer goes to the screen point of the object's position, so the press
                // lands on whatever collider the engine's ray hits there, which need not be this
                // object.
                Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
                Mouse(true);
                Mouse(false);
                return;
            case "press":
            case "move":
                if (numbers.Length < 2 || numbers.Take(2).Any(float.IsNaN)) break;
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                // press always holds the button and move keeps its current state, so press, move,
                // move, release makes a drag.
                Mouse(words[0] == "press" || Input.leftButtonHeld);
                return;
            case "release":
                Mouse(false);
                return;
            case "touch":
                // Takes one or two touches of four numbers each: x, y, then the change in x and y.
                // "touch 100 200 5 0" makes one touch at (100, 200) moving 5 right.
                if ((numbers.Length != 4 && numbers.Length != 8) || numbers.Any(float.IsNaN)) break;
                Input.touches = Enumerable.Range(0, numbers.Length / 4).Select(i => new Touch
                {
                    position = new Vector2(numbers[4 * i], numbers[4 * i + 1]),
                    deltaPosition = new Vector2(numbers[4 * i + 2], numbers[4 * i + 3])
                }).ToArray();
                Engine.Frame();
                Input.touches = new Touch[0];
                return;
            case "send":
                if (words.Length < 3) break;
                // FindAny also finds inactive objects; the target is a single word, unlike the
                // names for click and show.
                GameObject target = Engine.FindAny(words[1]);
                if (!target) { Console.WriteLine("No object " + words[1]); return; }
                try { target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null); }
                catch (Exception e) { Debug.LogError(e.Message); }
                Engine.Frame();
                return;
            case "wait":
                if (numbers.Length < 1 || float.IsNaN(numbers[0])) break;
                Wait(numbers[0]);
                return;
            case "show":
                if (words.Length < 2) break;
                Console.WriteLine(Show(name));
                return;
        }
        // Reached by every break: a known command with missing or unreadable arguments, or an
        // unknown word.
        Console.WriteLine("Unknown command: " + line);
    }

    /// <summary>A whole number, else a number, else the word itself.</summary>
    static object Argument(string word)
    {
        int i;
        float f;
        // Whole number first, so "3" becomes an int, "2.5" a float and "menu" stays a string.
        if (int.TryParse(word, NumberStyles.Integer, Invariant, out i)) return i;
        if (float.TryParse(word, NumberStyles.Float, Invariant, out f)) return f;
        return word;
    }

    /// <summary>One frame with the left button down, or up.</summary>
    static void Mouse(bool held)
    {
        Input.leftButtonHeld = held;
        Engine.Frame();
    }

    public static string Show(string name)
    {
        GameObject go = Engine.FindAny(name);
        if (!go) return "No object " + name;
        string line = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
        TextMesh text = go.GetComponent<TextMesh>();
        Renderer renderer = go.GetComponent<Renderer>();
        if (text) line += ", text \"" + text.text + "\"";
        else if (renderer is SpriteRenderer && ((SpriteRenderer)renderer).sprite) line += ", sprite " + ((SpriteRenderer)renderer).sprite.name;
        if (renderer) line += ", colour " + renderer.material.color + (renderer.enabled ? "" : ", hidden");
        AudioSource[] channels = go.GetComponents<AudioSource>();
        for (int i = 0; i < channels.Length; i++)
            line += ", channel " + i + ": " + (channels[i].clip ? channels[i].clip.name : "no clip")
                + (channels[i].isPlaying ? " playing" : " stopped") + " at volume " + channels[i].volume.ToString("0.##", Invariant);
        return line;
    }
}
