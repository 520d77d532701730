// Stand-in for Unity's engine services (Time, Application, Screen, Resources, Debug, Input, SystemInfo, SceneManager): not Unity itself.
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float unscaledTime { get { return (float)Engine.unscaledTime; } }
        public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
        /// <summary>
        /// Always equals deltaTime in this stub, with no smoothing over recent frames as in Unity.
        /// </summary>
        public static float smoothDeltaTime { get { return Engine.deltaTime; } }
        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = Math.Max(0f, value); }
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from the GAME_DATA_DIR environment variable, or ./save resolved
                // against the current directory, and is created if needed. Unity instead gives a
                // fixed per-platform folder.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = "./save";
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// Fixed at true in this stub, while Unity also reports false outside play mode in the
        /// editor.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only writes the address to the console, where Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable numbers starting at 1024 by 768, unlike Unity's read-only values taken
        /// from the actual display.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        // Reads <build output>/Resources/<path>.json as a TextAsset; null when missing.
        public static Object Load(string path)
        {
            // Only a .json file at this path on disk is read, and it is always returned as a
            // TextAsset.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public static class Debug
    {
        private static void Write(string line) { Console.Out.WriteLine(line); }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception.ToString());
        }
    }

    public static class Input
    {
        public static Touch[] touches { get { return (Touch[])Engine.touches.Clone(); } }
        public static int touchCount { get { return Engine.touches.Length; } }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Has only three phases, while Unity's TouchPhase also has Stationary and Canceled.
    /// </summary>
    public enum TouchPhase { Began, Moved, Ended }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal SceneData(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        // Builds the named scene at the start of the next frame; the operation is done then.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Engine.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return Engine.QueueSceneOp(sceneName, mode);
        }

        // Destroys the scene's root objects (at the end of the frame); false when the scene is not loaded.
        public static bool UnloadScene(string sceneName) { return Engine.UnloadNow(sceneName); }
    }
}
