// Stand-in for the Unity engine's player loop and its services: Time, Input, Screen, Application,
// PlayerPrefs, Resources and Debug. The host program builds scenes and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static bool building;
        internal static string levelToLoad;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        public static bool quit;
        internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }

        public static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        /// <summary>Takes a built object (and its children) out of the scene as a prefab for Resources.Load.</summary>
        public static GameObject Prefab(string path, Func<GameObject> make)
        {
            bool was = building;
            building = true;
            GameObject go;
            try { go = make(); } finally { building = was; }
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) { objects.Remove(t.gameObject); t.gameObject.asset = true; }
            prefabs[path] = go;
            return go;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Unknown scene: " + name);
            // Objects swept away by a scene load only get their destroyed flags set here. No
            // OnDestroy message is sent, whereas Unity calls OnDestroy on the scripts of an
            // unloaded scene.
            foreach (var g in Live().Where(g => !g.transform.root.gameObject.keep)) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            sceneName = name;
            GUI.drawn.Clear();
            building = true;
            int first = objects.Count;
            try { build(); } finally { building = false; }
            foreach (var g in objects.Skip(first).ToList()) if (g.activeInHierarchy) AwakeAll(g);
        }

        internal static void AwakeAll(GameObject g)
        {
            if (building || g.asset) return;
            foreach (var c in g.components.ToList()) Awake(c);
            foreach (var child in g.transform.children.ToList()) if (child.gameObject.activeSelf) AwakeAll(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        static IEnumerable<Behaviour> Running() => objects.ToList()
            .Where(g => !g.destroyed && !g.asset && g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<Behaviour>().Where(b => b.enabled && !b.destroyed);

        static void Each(string message) { foreach (var b in Running()) if (b.gameObject.activeInHierarchy && b.enabled) Call(b, message); }

        public static void Frame()
        {
            Input.BeginFrame();
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (var b in Running()) if (!b.started) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame to keep pace with fixedDeltaTime.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            foreach (var co in coroutines.ToList())
                if (co.frame < Time.frameCount && co.wake <= Time.time + 1e-4f) Step(co);
            foreach (var r in invokes.ToList())
                if (Alive(r.owner) && r.owner.enabled && r.owner.gameObject.activeInHierarchy && r.next <= Time.time + 1e-4f) { r.next += r.rate; Call(r.owner, r.method); }
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            GUI.click = null;
            foreach (var o in pendingDestroy.ToList()) Kill(o);
            pendingDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => !Alive(c.owner));
            invokes.RemoveAll(r => !Alive(r.owner));
            if (levelToLoad != null) { string n = levelToLoad; levelToLoad = null; LoadScene(n); }
        }

        static bool Alive(MonoBehaviour b) => b && b.gameObject && !b.gameObject.asset;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (!Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.frame = Time.frameCount;
            co.wake = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var t in g.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script message by name, private ones included; an exception is printed and the run goes on.</summary>
        public static void Call(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= args.Length);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, args.Take(m.GetParameters().Length).ToArray());
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>Sends a message to every enabled script of an active object.</summary>
        public static void Send(GameObject g, string message, params object[] args)
        {
            foreach (var b in g.components.ToList().OfType<Behaviour>())
                if (b.enabled && g.activeInHierarchy) Call(b, message, args);
        }

        public static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source.transform, null, map).gameObject;
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().ToList()) RemapFields(c, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy) AwakeAll(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }

        static Transform CopyTree(Transform t, Transform parent, Dictionary<object, object> map)
        {
            var src = t.gameObject;
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            g.components.Clear();
            map[src] = g;
            foreach (var c in src.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                // Copies every writable instance field, private and non-serialized ones included.
                // Unity's Instantiate carries over only serialized fields.
                foreach (var f in Fields(c.GetType())) f.SetValue(copy, f.GetValue(c));
                copy.awoken = copy.started = copy.destroyed = false;
                g.Attach(copy);
                map[c] = copy;
                if (c is Transform ct) { g.transform = (Transform)copy; ((Transform)copy).children.Clear(); ((Transform)copy).parentT = null; }
            }
            g.transform.parentT = parent;
            parent?.children.Add(g.transform);
            foreach (var child in t.children) CopyTree(child, g.transform, map);
            return g.transform;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && f.Name != "gameObject") yield return f;
        }

        static void RemapFields(object o, Dictionary<object, object> map)
        {
            foreach (var f in Fields(o.GetType()))
                if (!(o is Transform) || f.Name.StartsWith("local")) f.SetValue(o, Remap(f.GetValue(o), map));
        }

        // Copies what the engine would serialize into the clone, pointing references inside the prefab at their copies.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object || v is string || t.IsPrimitive || t.IsEnum || t.IsValueType) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(t);
                foreach (var f in Fields(t)) f.SetValue(copy, f.GetValue(v));
                map[v] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame counts as 0.02 seconds times timeScale here. In Unity, deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time;
        public static int frameCount;
    }

    public enum KeyCode { None, Escape, Space, Return, N }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position; public TouchPhase phase; public int fingerId; }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<string> keysNext = new HashSet<string>();
        static readonly HashSet<string> keysDown = new HashSet<string>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        internal static void BeginFrame() { keysDown.Clear(); keysDown.UnionWith(keysNext); keysNext.Clear(); }
        /// <summary>
        /// An axis, button or key name that was never set reads as 0 or false here. Unity throws an
        /// ArgumentException for a name not set up in its input settings.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static bool GetKeyDown(string key) => keysDown.Contains(key.ToLowerInvariant());
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 x 720 here, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Application
    {
        public static bool isEditor;
        static string dataPath;
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath ??= Path.Combine(Directory.GetCurrentDirectory(), "save")); return dataPath; }
            set { dataPath = value; PlayerPrefs.loadedFrom = null; }
        }
        public static void LoadLevel(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException("Unknown scene: " + name);
            Engine.levelToLoad = name;
        }
        public static void Quit()
        {
            // Runs in editor mode too, sending OnApplicationQuit and stopping the host. Unity
            // ignores Application.Quit in the editor.
            foreach (var g in Engine.Live().Where(g => g.activeInHierarchy)) Engine.Send(g, "OnApplicationQuit");
            Engine.quit = true;
        }
        // A blank 1 x 1 PNG: there is no renderer to take a real picture.
        static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, blank);
            Debug.Log("Screenshot saved: " + filename);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string loadedFrom;
        static string File_ => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values()
        {
            if (loadedFrom != File_)
            {
                values.Clear();
                loadedFrom = File_;
                if (File.Exists(File_))
                    foreach (var line in File.ReadAllLines(File_)) { var p = line.Split('\t'); if (p.Length == 2) values[p[0]] = p[1]; }
            }
            return values;
        }
        static void Set(string key, string value)
        {
            Values()[key] = value;
            // Each Set rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllLines(File_, values.Select(kv => kv.Key + "\t" + kv.Value));
        }
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0)
            => Values().TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored here, so any registered prefab path gives its GameObject.
        /// Unity's Load returns only an asset of the requested type.
        /// </summary>
        public static Object Load(string path, Type type = null) => Engine.prefabs.TryGetValue(path, out var p) ? p : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
