// Stand-in for the Unity engine loop and its static services (Time, Input, Screen, Application,
// Debug, Resources) plus UnityEngine.Player, the host hook that exists only in this stand-in: it runs
// frames, sets input, registers prefabs for Resources and sets Application.dataPath.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public enum KeyCode { None = 0, Space = 32, F1 = 282 }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields here, where Unity's Screen.width and Screen.height are read-only
        /// properties. Player.Reset sets them back to 1280 by 720.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static string dataPath { get; internal set; } = "Assets";
        public static string absoluteURL { get; internal set; } = "";

        /// <summary>
        /// Unity's editor ignores Quit and a Unity player exits. Here the process keeps running:
        /// Quit only logs and raises Player.QuitRequested, which stops RunFrames and RunSeconds
        /// before their next frame.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Player.QuitRequested = true;
        }
    }

    public static class Input
    {
        internal static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static int touchCount { get; internal set; }

        public static bool GetMouseButton(int button) { return s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_Up[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Write(message?.ToString()); }
        public static void LogError(object message) { Player.Write("[Error] " + message); }
        public static void LogException(Exception e) { Player.Write("[Exception] " + e); }
    }

    public static class Resources
    {
        static readonly Type[] s_ArtTypes = { typeof(Sprite), typeof(AudioClip), typeof(Shader), typeof(Material) };

        // A registered prefab, else null.
        public static Object Load(string path)
        {
            // Only prefabs handed to Player.RegisterPrefab are found here. Unity's Resources.Load
            // returns any asset of any type under a Resources folder.
            Player.s_Prefabs.TryGetValue(path, out var prefab);
            return prefab;
        }

        // Art is missing from this project: it comes back as a blank placeholder named after its path.
        public static T Load<T>(string path) where T : Object
        {
            if (!s_ArtTypes.Contains(typeof(T))) return Load(path) as T;
            if (!Player.s_Art.TryGetValue((typeof(T), path), out var art))
            {
                // Unity returns null for a path that holds no asset. Here every sprite, clip,
                // shader or material path yields a placeholder, cached per type and path until
                // Player.Reset, so the same path returns the same object.
                art = (Object)Activator.CreateInstance(typeof(T), true);
                art.name = path;
                Player.s_Art[(typeof(T), path)] = art;
            }
            return (T)art;
        }
    }

    /// <summary>
    /// The host's hook into the stand-in engine (not a Unity API).
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_Destroys = new List<Object>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<(Type, string), Object> s_Art = new Dictionary<(Type, string), Object>();
        internal static readonly List<Networking.UnityWebRequestAsyncOperation> s_Requests = new List<Networking.UnityWebRequestAsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        public static readonly List<string> Logs = new List<string>();
        public static bool EchoLog;
        public static bool QuitRequested;

        public static void Write(string line)
        {
            lock (Logs) Logs.Add(line);
            if (EchoLog) Console.WriteLine(line);
        }

        /// <summary>Destroys the whole scene and forgets prefabs, input and logs.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray()) DeferDestroy(root);
            FlushDestroys();
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Prefabs.Clear();
            s_Art.Clear();
            lock (s_Requests) s_Requests.Clear();
            Logs.Clear();
            QuitRequested = false;
            Application.absoluteURL = "";
            Screen.width = 1280;
            Screen.height = 720;
            SetMouse(Vector3.zero);
            for (int i = 0; i < 3; i++) Input.s_Held[i] = false;
            ClearFrameInput();
        }

        public static void SetDataPath(string path) { Application.dataPath = path; }
        public static void SetAbsoluteURL(string url) { Application.absoluteURL = url; }
        public static void RegisterPrefab(string path, GameObject prefab) { s_Prefabs[path] = prefab; }

        #region Input for the next frame
        public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
        public static void PressMouse(int button) { Input.s_Held[button] = true; Input.s_Down[button] = true; }
        public static void ReleaseMouse(int button) { Input.s_Held[button] = false; Input.s_Up[button] = true; }
        public static void Scroll(float delta) { Input.mouseScrollDelta = new Vector2(0f, delta); }
        public static void PressKey(KeyCode key) { Input.s_KeysDown.Add(key); }

        static void ClearFrameInput()
        {
            for (int i = 0; i < 3; i++) Input.s_Down[i] = Input.s_Up[i] = false;
            Input.s_KeysDown.Clear();
            Input.mouseScrollDelta = Vector2.zero;
        }
        #endregion

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count && !QuitRequested; i++) RunFrame(deltaTime);
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-3), deltaTime);
        }

        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;

            var behaviours = AllGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled) Send(b, "Update");
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled) Send(b, "LateUpdate");

            // Coroutines step here only after LateUpdate. In Unity, a coroutine that yielded null
            // resumes after Update and before LateUpdate, so code that relies on that order can
            // run differently.
            foreach (var co in s_Coroutines.ToArray())
                if (!co.m_Done) co.Step(deltaTime);
            s_Coroutines.RemoveAll(c => c.m_Done);

            Networking.UnityWebRequestAsyncOperation[] done;
            lock (s_Requests)
            {
                done = s_Requests.Where(r => r.workDone).ToArray();
                s_Requests.RemoveAll(r => r.workDone);
            }
            foreach (var r in done) r.RaiseCompleted();

            // OnRenderImage receives null for both source and destination here, where Unity passes
            // the camera's render textures.
            foreach (var cam in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
                foreach (var b in cam.GetComponents<MonoBehaviour>())
                    Send(b, "OnRenderImage", null, null);

            FlushDestroys();
            ClearFrameInput();
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return s_Roots.ToArray().SelectMany(r => r.Subtree(true));
        }

        #region Messages
        // The most derived declaration of that name wins, whatever its visibility.
        internal static void Send(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            if (!s_Messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                s_Messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Awake once, then OnEnable when enabled.
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour) Send(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                if (b is MonoBehaviour) Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            if (b is MonoBehaviour) Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var g in go.Subtree(false).ToArray())
            {
                foreach (var c in g.m_Components.ToArray())
                {
                    if (g.activeInHierarchy != now) break;
                    if (now) Awaken(c);
                    else if (c is Behaviour b) Disable(b);
                }
                if (!now) s_Coroutines.ForEach(co => { if (co.m_Owner.m_GameObject == g) co.m_Done = true; });
            }
        }
        #endregion

        #region Destroy
        internal static void DeferDestroy(Object obj)
        {
            if (obj) s_Destroys.Add(obj);
        }

        static void FlushDestroys()
        {
            while (s_Destroys.Count > 0)
            {
                var obj = s_Destroys[0];
                s_Destroys.RemoveAt(0);
                if (!obj) continue;
                if (obj is GameObject go) DestroyGameObject(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = go.Subtree(true).ToArray();
            if (go.activeInHierarchy) { go.m_ActiveSelf = false; ActivationChanged(go, true); go.m_ActiveSelf = true; }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c is Behaviour b && b.m_Awoken && b is MonoBehaviour) Send(b, "OnDestroy");
                    c.m_Destroyed = true;
                }
            foreach (var g in all) g.m_Destroyed = true;
            s_Coroutines.ForEach(co => { if (co.m_Owner.m_Destroyed) co.m_Done = true; });
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else s_Roots.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            // Destroying a Transform is skipped without any message here. Unity refuses it and
            // logs an error.
            if (c is Transform) return;
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.m_Awoken && b is MonoBehaviour) Send(b, "OnDestroy");
            }
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
        }
        #endregion

        #region Serializer
        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // As Unity's serializer leaves them: a null [Serializable] class, array or list field gets a new, empty one.
        internal static void InitSerializedFields(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var value = f.GetValue(obj);
                if (value == null)
                {
                    if (f.FieldType.IsArray) f.SetValue(obj, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (IsList(f.FieldType) || IsSerializableClass(f.FieldType)) f.SetValue(obj, value = Activator.CreateInstance(f.FieldType, true));
                }
                if (value != null && IsSerializableClass(f.FieldType)) InitSerializedFields(value, depth + 1);
            }
        }
        #endregion

        #region Instantiate
        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            var t = clone.m_Transform;
            s_Roots.Remove(clone);
            t.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(t); else s_Roots.Add(clone);
            if (placed) { t.position = position; t.rotation = rotation; }
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map, 0));
            foreach (var c in map.Values.OfType<Component>()) InitSerializedFields(c);
            if (clone.activeInHierarchy) ActivationChanged(clone, false);
            return (T)(original is Component ? map[original] : clone);
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.m_Transform is RectTransform;
            var go = new GameObject(source.name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            var t = go.m_Transform;
            t.m_LocalPosition = source.m_Transform.m_LocalPosition;
            t.m_LocalRotation = source.m_Transform.m_LocalRotation;
            t.m_LocalScale = source.m_Transform.m_LocalScale;
            map[source.m_Transform] = t;
            foreach (var c in source.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.m_Transform.m_Children)
            {
                var cc = CloneTree(child.m_GameObject, map);
                s_Roots.Remove(cc);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // References into the original point at their copies; [Serializable] classes, arrays and lists are copied deeply.
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 7) return value;
            if (value is Object uo) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            var type = value.GetType();
            if (type.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return arr;
            }
            if (IsList(type))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in (System.Collections.IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (IsSerializableClass(type))
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
        #endregion
    }

    #region Assets
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RenderTexture : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return Resources.Load<Shader>(name); }
    }

    public class Material : Object
    {
        public Shader shader;

        Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; }
    }

    public class TextAsset : Object
    {
        readonly string m_Path;

        TextAsset(string path) { m_Path = path; name = System.IO.Path.GetFileNameWithoutExtension(path); }

        /// <summary>Stand-in only: a text asset whose file is read each time it is asked for.</summary>
        public static TextAsset FromFile(string path) { return new TextAsset(path); }

        public byte[] bytes { get { return System.IO.File.ReadAllBytes(m_Path); } }
        public string text { get { return System.IO.File.ReadAllText(m_Path); } }
    }
    #endregion
}
