// Stand-in for the Unity engine's core (objects, components, hierarchy, lifecycle, clock, scenes): not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object { public string name; }
    public sealed class GameObject : Object { }
    public class Component : Object { }
    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }
    public class Transform : Component, IEnumerable { public IEnumerator GetEnumerator() { yield break; } }
    public sealed class RectTransform : Transform { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator { public virtual bool keepWaiting { get { return false; } } public object Current { get { return null; } } public bool MoveNext() { return keepWaiting; } public void Reset() { } }
    public sealed class WaitUntil : CustomYieldInstruction { }
    public class AsyncOperation : YieldInstruction { }
    public static class Time { }
    public static class Application { }
    public static class Screen { }
    public static class Resources { }
    public class TextAsset : Object { }
    public static class Debug { }
    public static class Input { }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum HideFlags { None = 0 }
    public static class SystemInfo { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
    public sealed class SerializeField : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    public sealed class SelectionBaseAttribute : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }

    // Not part of Unity: the player's hook into the stand-in engine (contract; bodies to be written).
    public static class EngineHost
    {
        // Fixed step of the frame clock, in seconds.
        public static float FrameDuration = 1f / 60f;
        // Registers the builder that creates a scene's root objects (as a Unity scene file would hold them).
        public static void RegisterScene(string name, Action build) { throw new NotImplementedException(); }
        // Loads the named scene as the first scene (LoadSceneMode.Single): builds it, then Awake/OnEnable run.
        public static void LoadScene(string name) { throw new NotImplementedException(); }
        // Runs one frame: Start, Update, coroutines, LateUpdate, triggers, end-of-frame, destroys.
        public static void Step() { throw new NotImplementedException(); }
        // Runs frames until the given game (unscaled) seconds have passed.
        public static void RunSeconds(float seconds) { throw new NotImplementedException(); }
        // The touches that Input reports during the next frame (then cleared).
        public static void SetTouches(params Touch[] touches) { throw new NotImplementedException(); }
        // Sends OnApplicationPause(paused) to every active script.
        public static void Pause(bool paused) { throw new NotImplementedException(); }
        // Sends OnApplicationQuit to every active script.
        public static void Quit() { throw new NotImplementedException(); }
        // Every live GameObject of every loaded scene, and those kept with DontDestroyOnLoad.
        public static IEnumerable<GameObject> AllObjects() { throw new NotImplementedException(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { }
    public static class SceneManager { }
}
