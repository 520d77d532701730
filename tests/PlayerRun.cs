using System;
using System.Diagnostics;
using System.IO;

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

    public void Dispose()
    {
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
