// Stand-in for the Unity engine's runtime (lifecycle, frames, coroutines, cloning, destruction, scenes, 2D triggers): not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Not part of Unity: the player's hook into the stand-in engine.
    public static class EngineHost
    {
        // Fixed step of the frame clock, in seconds.
        public static float FrameDuration = 1f / 60f;
        // Registers the builder that creates a scene's root objects (as a Unity scene file would hold them).
        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }
        // Loads the named scene as the first scene (LoadSceneMode.Single): builds it, then Awake/OnEnable run.
        public static void LoadScene(string name) { Engine.LoadSceneNow(name, LoadSceneMode.Single); }
        // Runs one frame: scene loads, Start, Update, coroutines, LateUpdate, triggers, end-of-frame, destroys.
        public static void Step() { Engine.Step(); }
        // Runs frames until the given game (unscaled) seconds have passed.
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameDuration - 1e-4);
            for (int i = 0; i < frames && !Engine.hasQuit; i++)
                Engine.Step();
        }
        // The touches that Input reports during the next frame (then cleared).
        public static void SetTouches(params Touch[] touches) { Engine.nextTouches = touches ?? new Touch[0]; }
        // Sends OnApplicationPause(paused) to every active script.
        public static void Pause(bool paused) { Engine.Broadcast(s => s.OnApplicationPause, new object[] { paused }); }
        // Sends OnApplicationQuit to every active script, then destroys every object (OnDisable/OnDestroy), as Unity does on exit.
        public static void Quit() { Engine.QuitNow(); }
        // Every live GameObject of every loaded scene, and those kept with DontDestroyOnLoad.
        public static IEnumerable<GameObject> AllObjects() { return Engine.liveObjects.FindAll(g => !g.destroyed); }
        // Sets the size Screen reports.
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
    }

    // The engine's internals; used by the other stand-ins of this assembly.
    internal static class Engine
    {
        internal sealed class ScriptInfo
        {
            /// <summary>
            /// Only these messages are looked up and sent. Other messages Unity sends to scripts,
            /// such as FixedUpdate, OnGUI or the 2D collision messages, are never called in this
            /// stub.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit, OnTriggerEnter2D, OnTriggerExit2D;
        }

        private sealed class SceneOp
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        private const int WaitNextFrame = 0, WaitSeconds = 1, WaitEndOfFrame = 2, WaitRoutine = 3, WaitAsync = 4;
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        private static readonly List<GameObject> deferred = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<Type, ScriptInfo> scriptInfos = new Dictionary<Type, ScriptInfo>();
        private static readonly Dictionary<Type, List<KeyValuePair<FieldInfo, bool>>> copyFields = new Dictionary<Type, List<KeyValuePair<FieldInfo, bool>>>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<SceneOp> pendingOps = new List<SceneOp>();
        private static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> overlaps = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static SceneData activeScene, buildingScene;

        internal static int suspend;
        internal static bool hasQuit;
        internal static double time, unscaledTime;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
        internal static int frameCount;
        internal static Touch[] touches = new Touch[0], nextTouches = new Touch[0];

        // ---- registration ----

        internal static void RegisterGameObject(GameObject go)
        {
            liveObjects.Add(go);
            go.sceneData = buildingScene ?? activeScene;
            if (suspend > 0)
                deferred.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.script = Info(mb.GetType());
                behaviours.Add(mb);
            }
            Collider2D col = c as Collider2D;
            if (col != null)
                colliders2D.Add(col);
        }

        internal static ScriptInfo Info(Type t)
        {
            ScriptInfo s;
            if (scriptInfos.TryGetValue(t, out s))
                return s;
            s = new ScriptInfo
            {
                Awake = FindMessage(t, "Awake"),
                OnEnable = FindMessage(t, "OnEnable"),
                Start = FindMessage(t, "Start"),
                Update = FindMessage(t, "Update"),
                LateUpdate = FindMessage(t, "LateUpdate"),
                OnDisable = FindMessage(t, "OnDisable"),
                OnDestroy = FindMessage(t, "OnDestroy"),
                OnApplicationPause = FindMessage(t, "OnApplicationPause", typeof(bool)),
                OnApplicationQuit = FindMessage(t, "OnApplicationQuit"),
                OnTriggerEnter2D = FindMessage(t, "OnTriggerEnter2D", typeof(Collider2D)),
                OnTriggerExit2D = FindMessage(t, "OnTriggerExit2D", typeof(Collider2D)),
            };
            scriptInfos[t] = s;
            return s;
        }

        // A message method is found by name on the script's class or its bases, public or not; the most derived wins.
        private static MethodInfo FindMessage(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null && !m.IsGenericMethodDefinition)
                    return m;
            }
            return null;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        internal static void Broadcast(Func<ScriptInfo, MethodInfo> pick, object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.awoken || !mb.owner.activeInHierarchy)
                    continue;
                MethodInfo m = pick(mb.script);
                if (m != null)
                    Call(mb, m, args);
            }
        }

        // ---- activation ----

        // Brings the scripts of an object and its children in line with their active state (Awake, OnEnable, OnDisable).
        internal static void Sync(GameObject go)
        {
            if (go.destroyed)
                return;
            if (suspend > 0)
            {
                deferred.Add(go);
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    SyncBehaviour(mb);
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
                Sync(child.owner);
        }

        // Ends a stretch where activation waits (scene build, cloning); then the waiting objects become active.
        internal static void EndSuspend()
        {
            suspend--;
            if (suspend > 0 || deferred.Count == 0)
                return;
            GameObject[] waiting = deferred.ToArray();
            deferred.Clear();
            HashSet<GameObject> seen = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in waiting)
                if (seen.Add(go))
                    Sync(go);
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.owner;
            if (mb.destroyed || go == null || go.destroyed)
                return;
            if (suspend > 0)
            {
                deferred.Add(go);
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, mb.script.Awake);
                if (mb.destroyed)
                    return;
                active = go.activeInHierarchy;
            }
            bool want = active && mb.enabled;
            if (want && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, mb.script.OnEnable);
            }
            else if (!want && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, mb.script.OnDisable);
            }
            if (!go.activeInHierarchy)
                StopAllCoroutines(mb);
        }

        // ---- frames ----

        internal static void Step()
        {
            if (hasQuit)
                return;
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameDuration;
            // Every frame advances by the fixed FrameDuration, which is scaled by timeScale for
            // deltaTime. In Unity, deltaTime is instead the measured length of the last frame,
            // capped by maximumDeltaTime.
            deltaTime = EngineHost.FrameDuration * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            touches = nextTouches;
            nextTouches = new Touch[0];

            ApplySceneOps();
            // As in Unity, a coroutine waiting on a finished load resumes before the new scene's Start.
            ResumeCoroutines(c => c.waitKind == WaitAsync && Ready(c));
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.script.Update != null && mb.started && mb.enableCalled && !mb.destroyed)
                    Call(mb, mb.script.Update);
            ResumeCoroutines(Ready);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.script.LateUpdate != null && mb.started && mb.enableCalled && !mb.destroyed)
                    Call(mb, mb.script.LateUpdate);
            CheckTriggers();
            ResumeCoroutines(c => c.waitKind == WaitEndOfFrame);
            ProcessDestroys();
            touches = new Touch[0];
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.enableCalled || mb.destroyed)
                        continue;
                    any = true;
                    mb.started = true;
                    IEnumerator routine = Call(mb, mb.script.Start) as IEnumerator;
                    if (routine != null && !mb.destroyed)
                        StartCoroutine(mb, routine);
                }
                if (!any)
                    break;
            }
        }

        internal static void QuitNow()
        {
            if (hasQuit)
                return;
            Broadcast(s => s.OnApplicationQuit, null);
            foreach (GameObject go in liveObjects.ToArray())
                if (!go.destroyed && go.transformComponent.parentTransform == null)
                    DestroyNow(go);
            hasQuit = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null");
                return null;
            }
            if (mb.destroyed || mb.owner == null || !mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb };
            c.stack.Add(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine c)
        {
            if (c != null && !c.done && ReferenceEquals(c.owner, mb))
                Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (!c.done && ReferenceEquals(c.owner, mb))
                    Finish(c);
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
        }

        // Runs the coroutine up to its next yield; nested enumerators run inline.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0)
                        Finish(c);
                    continue;
                }
                object y = top.Current;
                c.waitFrame = frameCount;
                c.waitObject = y;
                if (y is IEnumerator)
                {
                    c.stack.Add((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    c.waitKind = WaitSeconds;
                    c.waitUntil = time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                    c.waitKind = WaitEndOfFrame;
                else if (y is Coroutine)
                    c.waitKind = WaitRoutine;
                else if (y is AsyncOperation)
                    c.waitKind = WaitAsync;
                else
                    c.waitKind = WaitNextFrame;
                return;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waitKind)
            {
                case WaitSeconds: return frameCount > c.waitFrame && time + 1e-6 >= c.waitUntil;
                case WaitEndOfFrame: return false;
                case WaitRoutine: return ((Coroutine)c.waitObject).done;
                case WaitAsync: return ((AsyncOperation)c.waitObject).done;
                default: return frameCount > c.waitFrame;
            }
        }

        // Advances each live coroutine that due picks; those whose object is gone or inactive stop.
        private static void ResumeCoroutines(Func<Coroutine, bool> due)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                MonoBehaviour mb = c.owner;
                if (mb.destroyed || mb.owner == null || mb.owner.destroyed || !mb.owner.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (due(c))
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                List<Object> due = new List<Object>();
                pendingDestroys.RemoveAll(p =>
                {
                    if (p.Value > time + 1e-6)
                        return false;
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0)
                    break;
                foreach (Object o in due)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c == null)
            {
                obj.destroyed = true;
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.awoken)
                    Call(mb, mb.script.OnDestroy);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (c.owner != null)
                c.owner.components.Remove(c);
            Collider2D col = c as Collider2D;
            if (col != null)
                colliders2D.Remove(col);
        }

        // The first step of a script's destruction: OnDisable if it was enabled, and its coroutines stopped.
        private static void Disable(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, mb.script.OnDisable);
            }
            StopAllCoroutines(mb);
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.transformComponent.children)
                CollectTree(t.owner, all);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                        Disable(mb);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken)
                        Call(mb, mb.script.OnDestroy);
                }
            }
            Transform p = go.transformComponent.parentTransform;
            if (p != null)
                p.children.Remove(go.transformComponent);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            liveObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders2D.RemoveAll(b => b.destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).owner;
            if (Object.IsNull(go))
                return;
            // A component, or any child, moves its whole root hierarchy into the kept scene. Unity
            // only accepts root GameObjects or components on them, and warns and does nothing
            // otherwise.
            go.transformComponent.root.owner.sceneData = dontDestroyScene;
        }

        internal static List<Object> FindAll(Type type)
        {
            List<Object> list = new List<Object>();
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in liveObjects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                if (wantObjects)
                    list.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        list.Add(c);
            }
            return list;
        }

        internal static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform t in go.transformComponent.children)
            {
                CollectInChildren(t.owner, type, includeInactive, list, firstOnly);
                if (firstOnly && list.Count > 0)
                    return;
            }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component srcComp = original as Component;
            GameObject srcGo = srcComp != null ? srcComp.owner : original as GameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject root;
            suspend++;
            try
            {
                root = CloneTree(srcGo, map, originals);
                foreach (Component c in originals)
                    CopyComponent(c, (Component)map[c], map);
                root.name = srcGo.name + "(Clone)";
            }
            finally
            {
                EndSuspend();
            }
            return srcComp != null ? map[srcComp] : root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> originals)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.hideFlags = src.hideFlags;
            go.activeSelfFlag = src.activeSelfFlag;
            if (src.transformComponent is RectTransform)
                go.UseRectTransform();
            go.transformComponent.CopyLocal(src.transformComponent);
            map[src] = go;
            map[src.transformComponent] = go.transformComponent;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                originals.Add(c);
            }
            foreach (Transform child in src.transformComponent.children)
            {
                if (child.owner.destroyed)
                    continue;
                GameObject cc = CloneTree(child.owner, map, originals);
                cc.transformComponent.parentTransform = go.transformComponent;
                go.transformComponent.children.Add(cc.transformComponent);
            }
            return go;
        }

        private static List<KeyValuePair<FieldInfo, bool>> FieldsToCopy(Type type)
        {
            List<KeyValuePair<FieldInfo, bool>> list;
            if (copyFields.TryGetValue(type, out list))
                return list;
            list = new List<KeyValuePair<FieldInfo, bool>>();
            for (Type x = type; x != null; x = x.BaseType)
            {
                if (x == typeof(Object) || x == typeof(Component) || x == typeof(MonoBehaviour) || x == typeof(Transform) || x == typeof(RectTransform))
                    continue;
                bool engine = x.Assembly == engineAssembly;
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || IsSerializedField(f))
                        list.Add(new KeyValuePair<FieldInfo, bool>(f, engine));
            }
            copyFields[type] = list;
            return list;
        }

        // Unity's rule for a script's field: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                return false;
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsPointer)
                return false;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType)
                return allowCollection && IsList(t) && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.Assembly == engineAssembly)
                return true;
            return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<FieldInfo, bool> p in FieldsToCopy(src.GetType()))
            {
                object v = p.Key.GetValue(src);
                p.Key.SetValue(dst, p.Value ? CopyEngineValue(v, map, 0) : CopySerialized(v, map, 0));
            }
        }

        private static object Retarget(Object o, Dictionary<Object, Object> map)
        {
            Object c;
            return map.TryGetValue(o, out c) ? c : o;
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        private static bool IsDictionary(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>); }

        private static object NewInstance(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // Deep copy of a serialized value of a script: plain serializable classes, arrays and lists by value; objects retargeted.
        private static object CopySerialized(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
                return null;
            if (v is Object)
                return Retarget((Object)v, map);
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
                return v;
            if (depth > 10)
                return null;
            object items = CopyItems(v, t, item => CopySerialized(item, map, depth + 1));
            if (items != null)
                return items;
            if (t.Assembly == engineAssembly)
                return CopyEngineValue(v, map, depth);
            if (!IsSerializableType(t, false))
                return v;
            object result = NewInstance(t);
            foreach (KeyValuePair<FieldInfo, bool> p in FieldsToCopy(t))
                p.Key.SetValue(result, CopySerialized(p.Key.GetValue(v), map, depth + 1));
            return result;
        }

        // A copy of an array or a list, each item copied by copyItem; null for anything else.
        private static object CopyItems(object v, Type t, Func<object, object> copyItem)
        {
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(copyItem(a.GetValue(i)), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                    copy.Add(copyItem(item));
                return copy;
            }
            return null;
        }

        // Copy of an engine-side value (stand-in state): collections and engine classes deep, delegates rebound to the clone.
        private static object CopyEngineValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
                return null;
            if (v is Object)
                return Retarget((Object)v, map);
            if (v is Delegate)
                return Rebind((Delegate)v, map);
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 16)
                return v;
            object items = CopyItems(v, t, item => CopyEngineValue(item, map, depth + 1));
            if (items != null)
                return items;
            if (IsDictionary(t))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v)
                    copy[e.Key] = CopyEngineValue(e.Value, map, depth + 1);
                return copy;
            }
            if (t.Assembly != engineAssembly)
                return v;
            object result = RuntimeHelpers.GetUninitializedObject(t);
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(result, CopyEngineValue(f.GetValue(v), map, depth + 1));
            return result;
        }

        private static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < parts.Length; i++)
            {
                Object target = parts[i].Target as Object;
                Object clone;
                if (!ReferenceEquals(target, null) && map.TryGetValue(target, out clone))
                {
                    parts[i] = Delegate.CreateDelegate(d.GetType(), clone, parts[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(parts) : d;
        }

        // Instantiate of an asset (material, texture...): a copy whose arrays, lists and dictionaries are its own.
        internal static Object CloneAssetDefault(Object original)
        {
            Object copy = original.ShallowCopy();
            copy.instanceId = Object.nextId++;
            copy.destroyed = false;
            for (Type x = original.GetType(); x != null && x != typeof(Object); x = x.BaseType)
            {
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Array)
                        f.SetValue(copy, ((Array)v).Clone());
                    else if (v != null && (IsList(v.GetType()) || IsDictionary(v.GetType())))
                        f.SetValue(copy, CopyEngineValue(v, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 15));
                }
            }
            return copy;
        }

        // ---- scenes ----

        internal static AsyncOperation QueueSceneOp(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pendingOps.Add(new SceneOp { name = name, mode = mode, op = op });
            return op;
        }

        private static void ApplySceneOps()
        {
            SceneOp[] ops = pendingOps.ToArray();
            pendingOps.Clear();
            foreach (SceneOp o in ops)
            {
                LoadSceneNow(o.name, o.mode);
                o.op.done = true;
            }
        }

        internal static bool HasScene(string name) { return builders.ContainsKey(name); }

        internal static SceneData LoadSceneNow(string name, LoadSceneMode mode)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray())
                {
                    foreach (GameObject root in RootsOf(s))
                        DestroyNow(root);
                }
                scenes.Clear();
                activeScene = null;
            }
            SceneData scene = new SceneData(name);
            scenes.Add(scene);
            if (activeScene == null)
                activeScene = scene;
            SceneData previous = buildingScene;
            buildingScene = scene;
            suspend++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                buildingScene = previous;
                EndSuspend();
            }
            return scene;
        }

        internal static bool UnloadNow(string name)
        {
            SceneData scene = scenes.Find(s => s.name == name);
            if (scene == null)
                return false;
            scenes.Remove(scene);
            if (activeScene == scene)
                activeScene = scenes.Count > 0 ? scenes[0] : null;
            foreach (GameObject root in RootsOf(scene))
                QueueDestroy(root, 0f);
            return true;
        }

        internal static List<GameObject> RootsOf(SceneData scene)
        {
            return liveObjects.FindAll(g => !g.destroyed && g.transformComponent.parentTransform == null && g.sceneData == scene);
        }

        // ---- 2D triggers ----

        private static void CheckTriggers()
        {
            // Triggers are found once per frame, after LateUpdate, by overlapping the axis-aligned
            // world boxes from GetWorldBox, and no Rigidbody2D is needed. Unity's 2D physics tests
            // the actual collider shapes in its fixed-step simulation and needs a Rigidbody2D on
            // at least one of the two colliders.
            List<Collider2D> active = colliders2D.FindAll(c => !c.destroyed && c.enabled && c.owner.activeInHierarchy);
            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < active.Count; i++)
            {
                Vector2 amin, amax;
                active[i].GetWorldBox(out amin, out amax);
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    if (a.owner == b.owner || (!a.isTrigger && !b.isTrigger))
                        continue;
                    Vector2 bmin, bmax;
                    b.GetWorldBox(out bmin, out bmax);
                    if (amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y)
                    {
                        if (a.instanceId > b.instanceId)
                        {
                            Collider2D t = a;
                            a = b;
                            b = t;
                        }
                        now[((long)a.instanceId << 32) | (uint)b.instanceId] = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    }
                }
            }
            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> before = overlaps;
            overlaps = now;
            // Only enter and exit messages are sent here; unlike Unity, pairs that stay
            // overlapping never receive OnTriggerStay2D.
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> p in now)
            {
                if (before.ContainsKey(p.Key))
                    continue;
                SendTrigger(p.Value.Key, p.Value.Value, true);
                SendTrigger(p.Value.Value, p.Value.Key, true);
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> p in before)
            {
                if (now.ContainsKey(p.Key))
                    continue;
                SendTrigger(p.Value.Key, p.Value.Value, false);
                SendTrigger(p.Value.Value, p.Value.Key, false);
            }
        }

        private static void SendTrigger(Collider2D self, Collider2D other, bool enter)
        {
            GameObject go = self.owner;
            if (go == null || go.destroyed || !go.activeInHierarchy)
                return;
            object[] args = { other };
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.awoken)
                    continue;
                Call(mb, enter ? mb.script.OnTriggerEnter2D : mb.script.OnTriggerExit2D, args);
            }
        }
    }
}
