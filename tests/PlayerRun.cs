using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

// Runs the player as a user does: a script in, the printed screen and the save files out.
public sealed class PlayerRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public string Run(string script, string scene = null, string cameraImage = null)
    {
        var scriptPath = Path.Combine(DataDir, "script.txt");
        Directory.CreateDirectory(DataDir);
        File.WriteAllText(scriptPath, script);
        var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
        if (scene != null)
        {
            info.ArgumentList.Add("--scene");
            info.ArgumentList.Add(scene);
        }
        info.ArgumentList.Add(scriptPath);
        info.Environment["GAME_DATA_DIR"] = Path.Combine(DataDir, "save");
        info.Environment["GAME_CAMERA_IMAGE"] = cameraImage ?? "";
        using (var process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }
    }

    public string SaveFile(string name)
    {
        return Path.Combine(DataDir, "save", name);
    }

    public void WriteSave(string json)
    {
        Directory.CreateDirectory(SaveFile(""));
        File.WriteAllText(SaveFile("GameState.json"), json);
    }

    public string SavedText()
    {
        return File.ReadAllText(SaveFile("GameState.json"));
    }

    public JObject Saved()
    {
        return JObject.Parse(SavedText());
    }

    public void Dispose()
    {
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }

    // What each `screen` printed, in order.
    public static string[] Screens(string output)
    {
        return output.Split("> screen\n").Skip(1).Select(s => s.IndexOf("\n> ") < 0 ? s : s.Substring(0, s.IndexOf("\n> ") + 1)).ToArray();
    }

    // The output from the first occurrence of the text on, or up to it.
    public static string After(string output, string text)
    {
        return output.Substring(output.IndexOf(text));
    }

    public static string Before(string output, string text)
    {
        return output.Substring(0, output.IndexOf(text));
    }

    // Script lines, then quit.
    public static string Script(params string[] lines)
    {
        return string.Join("\n", lines) + "\nquit\n";
    }

    public static string Times(int count, string line)
    {
        return string.Concat(Enumerable.Repeat(line + "\n", count));
    }

    // Swipes on a board's tiles: "CRD" swipes the tile at column C, row R (pixel (176 + 96C, 144 + 96R)) toward D
    // (Up, Right, Down, Left), then waits; "wS" waits S seconds more.
    public static string Moves(string route, string wait = "0.6")
    {
        string[] deltas = { "0 150", "150 0", "0 -150", "-150 0" };
        return string.Concat(route.Split(' ').Select(t => t[0] == 'w' ? "wait " + t.Substring(1) + "\n"
            : "swipe " + (176 + 96 * (t[0] - '0')) + " " + (144 + 96 * (t[1] - '0')) + " " + deltas["URDL".IndexOf(t[2])] + "\nwait " + wait + "\n"));
    }
}

// Saves that several test files start from.
static class Saves
{
    // Past the enlarger plot (Lux freed), the Darkroom and the Adventure passed.
    public static string LuxFreed(string cameraPos, string dar0, string collected = "null", string artworks = "")
    {
        return "{\"IsNew\":false,\"AudioToggledOn\":true,\"TutorialCompleted\":true,"
            + "\"MansionState\":{\"LastCameraPos\":[" + cameraPos + "],\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true,\"CollectedItems\":" + collected + "},"
            + "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Adventure\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true}},"
            + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":" + dar0 + ",\"WasNarrated\":true}" + artworks + "}}";
    }

    // Lux freed, the tutorial not done, in the Darkroom's second floor; arts holds the artworks' states.
    public static string SecondFloor(string arts)
    {
        return "{\"IsNew\":false,\"AudioToggledOn\":true,\"MansionState\":{\"LastCameraPos\":[2.0,2.0],"
            + "\"AccessStates\":{\"DarkroomEntrance\":1,\"DarkroomSecondFloor\":1},\"WasLuxFreed\":true},"
            + "\"RoomStates\":{\"Darkroom\":{\"HasBeenAccessed\":true},\"Lobby\":{\"HasBeenAccessed\":true}},\"ArtworkStates\":{" + arts + "}}";
    }

    // Lobby, Darkroom and Adventure accessed; by default dar_0 done (3 stars), adv_0 at 0.4 (1 star), the camera in the Darkroom.
    public static string AdventureOpen(bool audio = true, float camera = 2f, float dar0 = 1f, float adv0 = 0.4f)
    {
        return "{\"IsNew\":false,\"TutorialCompleted\":true,\"AudioToggledOn\":" + (audio ? "true" : "false") + ","
            + "\"MansionState\":{\"LastCameraPos\":[" + Number(camera) + ",2.0],\"AccessStates\":{\"DarkroomEntrance\":1,\"DarkroomSecondFloor\":1,\"AdventureEntrance\":1},\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true},"
            + "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Darkroom\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Adventure\":{\"HasBeenAccessed\":true}},"
            + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":" + Number(dar0) + ",\"HasBeenAccessed\":true,\"WasNarrated\":true},\"adv_0\":{\"Completion\":" + Number(adv0) + ",\"HasBeenAccessed\":true,\"WasNarrated\":true}}}";
    }

    static string Number(float value)
    {
        return value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
    }
}
