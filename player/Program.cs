// The player: does what the Unity player would (loads a scene, runs the frames, feeds touches and
// button clicks from a script, prints the screen as text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    // Game time the player runs before the script's first command: the first scene starts and its
    // first additive loads settle, as the device's start-up would take.
    const float StartupSeconds = 0.25f;

    /// <summary>
    /// Reads the arguments, loads the scene and lets StartupSeconds of game time pass. It then runs
    /// one script command per line until the input ends or a command asks to stop, and it returns 0
    /// even after errors.
    /// </summary>
    public static int Main(string[] args)
    {
        string scene = "Game";
        string scriptPath = null;
        // "--scene" followed by a value picks the scene. Every other argument is taken as the
        // script path, so the last one wins, and a trailing "--scene" with nothing after it also
        // becomes the path.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length)
                scene = args[++i];
            else
                scriptPath = args[i];
        }

        // Without a path the commands come from standard input, so a script can be piped in or
        // typed.
        TextReader script = scriptPath != null ? new StreamReader(scriptPath) : Console.In;

        Scenes.Register();
        // The scene is loaded before any game time passes; the startup run then lets it settle
        // before the first command.
        EngineHost.LoadScene(scene);
        EngineHost.RunSeconds(StartupSeconds);

        string line;
        while ((line = script.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;

            // Each command is echoed with "> " so the output it causes can be matched to it.
            Console.WriteLine("> " + line);
            if (!Run(line))
                break;
        }
        Console.Out.Flush();
        return 0;
    }

    // Runs one command; false when the player should stop.
    static bool Run(string line)
    {
        // The line is already trimmed and non-empty, so parts[0] always exists. Arguments past
        // those a command reads are ignored.
        string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string command = parts[0];
        try
        {
            switch (command)
            {
                case "wait":
                    EngineHost.RunSeconds(Number(parts, 1));
                    break;
                case "tap":
                    Tap(new Vector2(Number(parts, 1), Number(parts, 2)));
                    break;
                case "swipe":
                    // A swipe always takes four Moved frames, so unlike drag its speed grows with
                    // its length.
                    Stroke(new Vector2(Number(parts, 1), Number(parts, 2)), new Vector2(Number(parts, 3), Number(parts, 4)), 4);
                    break;
                case "drag":
                    // The duration in seconds becomes a frame count, rounded and at least 1. With
                    // a frame duration of 0.02 s, "drag 100 100 200 0 0.5" moves over 25 frames, 8
                    // pixels each.
                    Stroke(new Vector2(Number(parts, 1), Number(parts, 2)), new Vector2(Number(parts, 3), Number(parts, 4)),
                        Math.Max(1, (int)Math.Round(Number(parts, 5) / EngineHost.FrameDuration)));
                    break;
                case "pinch":
                    Pinch(new Vector2(Number(parts, 1), Number(parts, 2)), Number(parts, 3));
                    break;
                case "press":
                    // The name is everything after the command word, so names and labels
                    // containing spaces, such as "Retake photo", can be pressed.
                    Press(line.Substring("press".Length).Trim());
                    break;
                case "screen":
                    ScreenPrinter.Print();
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                case "quit":
                    EngineHost.Quit();
                    // Returning false ends the loop in Main right after EngineHost.Quit.
                    return false;
                default:
                    Console.WriteLine("error: unknown command '" + command + "'");
                    break;
            }
        }
        catch (FormatException)
        {
            Console.WriteLine("error: bad arguments for '" + command + "'");
        }
        catch (IndexOutOfRangeException)
        {
            Console.WriteLine("error: missing arguments for '" + command + "'");
        }
        return true;
    }

    static float Number(string[] parts, int index)
    {
        // The invariant culture makes "0.5" parse the same way under every system locale.
        return float.Parse(parts[index], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Every touch spans one frame and counts as a single tap.
    /// </summary>
    static Touch MakeTouch(int finger, Vector2 position, Vector2 delta, TouchPhase phase)
    {
        var touch = new Touch();
        touch.fingerId = finger;
        touch.position = position;
        touch.deltaPosition = delta;
        touch.deltaTime = EngineHost.FrameDuration;
        touch.tapCount = 1;
        touch.phase = phase;
        return touch;
    }

    /// <summary>
    /// Each call sets the touches for exactly one frame and then advances that frame.
    /// </summary>
    static void Frame(params Touch[] touches)
    {
        EngineHost.SetTouches(touches);
        EngineHost.Step();
    }

    static void Tap(Vector2 point)
    {
        // A tap is two frames at the same point, Began then Ended, with no Moved frame between
        // them.
        Frame(MakeTouch(0, point, Vector2.zero, TouchPhase.Began));
        Frame(MakeTouch(0, point, Vector2.zero, TouchPhase.Ended));
    }

    // Began, then `steps` Moved frames covering delta, then Ended.
    static void Stroke(Vector2 start, Vector2 delta, int steps)
    {
        // Example: "swipe 100 100 200 0" gives step (50, 0). The finger moves to x 150, 200, 250
        // and 300, and Ended comes at (300, 100).
        Vector2 step = delta / steps;
        Vector2 position = start;
        Frame(MakeTouch(0, position, Vector2.zero, TouchPhase.Began));
        for (int i = 0; i < steps; i++)
        {
            position += step;
            Frame(MakeTouch(0, position, step, TouchPhase.Moved));
        }
        Frame(MakeTouch(0, position, Vector2.zero, TouchPhase.Ended));
    }

    // Two fingers on a horizontal line through the centre, moving apart by amount (closing when negative).
    static void Pinch(Vector2 center, float amount)
    {
        const int steps = 5;
        // Keeps the fingers at least 100 apart at the end of a closing pinch. For amount -300,
        // half is 200: the fingers start 400 apart and each moves 30 inwards per frame, ending 100
        // apart. For amount 300 they start 200 apart and end 500 apart.
        float half = Math.Max(100f, -amount * 0.5f + 50f);
        Vector2 step = Vector2.right * (amount * 0.5f / steps);
        Vector2 a = center + Vector2.left * half;
        Vector2 b = center + Vector2.right * half;
        Frame(MakeTouch(0, a, Vector2.zero, TouchPhase.Began), MakeTouch(1, b, Vector2.zero, TouchPhase.Began));
        for (int i = 0; i < steps; i++)
        {
            // Finger 0 moves by -step and finger 1 by step, so both spread out, or close in,
            // symmetrically about the centre.
            a -= step;
            b += step;
            Frame(MakeTouch(0, a, -step, TouchPhase.Moved), MakeTouch(1, b, step, TouchPhase.Moved));
        }
        Frame(MakeTouch(0, a, Vector2.zero, TouchPhase.Ended), MakeTouch(1, b, Vector2.zero, TouchPhase.Ended));
    }

    // Clicks the newest active button named name (object name or label), as the event system would.
    static void Press(string name)
    {
        bool inputOn = false;
        var candidates = new List<Button>();
        // Only objects active in the hierarchy count, both for event systems and for buttons. One
        // enabled EventSystem anywhere is enough to unlock input.
        foreach (GameObject go in EngineHost.AllObjects())
        {
            if (!go.activeInHierarchy)
                continue;
            foreach (EventSystem system in go.GetComponents<EventSystem>())
                inputOn |= system.enabled;
            foreach (Button button in go.GetComponents<Button>())
            {
                if (go.name == name || ScreenPrinter.Label(button) == name)
                    candidates.Add(button);
            }
        }

        // A missing button is reported before locked input, so a wrong name shows up even while
        // input is locked.
        if (candidates.Count == 0)
        {
            Console.WriteLine("error: no active button '" + name + "'");
            return;
        }
        if (!inputOn)
        {
            Console.WriteLine("error: input is locked (no enabled event system)");
            return;
        }
        // Candidates are tried from the end of the list, and only the first pressable one is
        // clicked.
        for (int i = candidates.Count - 1; i >= 0; i--)
        {
            if (ScreenPrinter.Pressable(candidates[i]))
            {
                // An exception from a click handler is printed with its stack trace, and the
                // script carries on.
                try
                {
                    candidates[i].onClick.Invoke();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.GetType().Name + ": " + e.Message);
                    Console.WriteLine(e.StackTrace);
                }
                return;
            }
        }
        Console.WriteLine("error: button '" + name + "' is not interactable");
    }
}
