// Stand-in for the Unity engine: the frame loop (Start, Update, Invoke, coroutines, OnGUI, end of
// frame, scene loads), Time, scenes, PlayerPrefs, Resources, Debug, Application, Input, GUI,
// audio, Animator and the small value types the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Output = Console.WriteLine;
        public static bool quit;
        public static readonly List<(Rect rect, string text)> labels = new List<(Rect, string)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object owner, float at, Action act)> timers = new List<(Object, float, Action)>();
        internal static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frameCount, pendingScene = -1;
        internal static AsyncOperation loading;

        // No objects, no PlayerPrefs, time at 0.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null) Object.Destroy(g);
            routines.Clear(); timers.Clear(); posted.Clear(); labels.Clear();
            quit = false; pendingScene = -1; loading = null;
            Time.timeScale = 1; Time.time = 0;
            PlayerPrefs.Open(null);
        }

        // Frames of 1/60 s for that much game time.
        public static void Run(float seconds)
        {
            // Runs Math.Round(seconds * 60) frames, so 0.5 s is 30 frames, and stops early if quit
            // is set; Unity's player runs in real time instead.
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            var messages = posted.ToArray();
            posted.Clear();
            foreach (var m in messages) m();
            foreach (var mb in Behaviours()) if (mb.live && !mb.started)
            {
                mb.started = true;
                if (Call(mb, Method(mb.GetType(), "Start"), null) is IEnumerator e) mb.StartCoroutine(e);
            }
            foreach (var mb in Behaviours()) if (mb.live && mb.started) Call(mb, Method(mb.GetType(), "Update"), null);
            foreach (var t in timers.Where(t => t.at <= Time.time).ToArray())
            {
                timers.Remove(t);
                if (!t.owner.destroyed) t.act();
            }
            Resume(r => r.wait is WaitForSeconds ? Time.time >= r.at : r.wait is not WaitForEndOfFrame && r.frame < frameCount);
            labels.Clear();
            foreach (var mb in Behaviours()) if (mb.live && mb.started) Call(mb, Method(mb.GetType(), "OnGUI"), null);
            Resume(r => r.wait is WaitForEndOfFrame);
            if (loading != null)
            {
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    loading.progress = 1;
                    pendingScene = loading.scene;
                    loading = null;
                }
            }
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
        }

        // Replaces every object but the DontDestroyOnLoad ones with the scene's, then wakes them.
        public static void Load(int index)
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null && !g.keep) Object.Destroy(g);
            var (name, build) = SceneManager.buildList[index];
            SceneManager.active = new Scene { name = name, buildIndex = index };
            building = true;
            try { build(); } finally { building = false; }
            foreach (var g in objects.ToArray())
                if (g.activeInHierarchy) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
        }

        static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awake)
            {
                mb.awake = true;
                Call(mb, Method(mb.GetType(), "Awake"), null);
            }
            if (!mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, Method(mb.GetType(), "OnEnable"), null);
            }
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Stop(r => r.owner == mb);
            Call(mb, Method(mb.GetType(), "OnDisable"), null);
        }

        internal static void Activate(GameObject g, bool on)
        {
            if (!building)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (on) Wake(mb); else Sleep(mb);
            foreach (var t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject, on);
        }

        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components) c.destroyed = true;
            foreach (var t in g.transform.children) Remove(t.gameObject);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            return m;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string method)
        {
            var r = new Coroutine { owner = owner, body = body, method = method };
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (var r in routines) if (which(r)) r.done = true;
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (var r in routines.ToArray()) if (!r.done && due(r)) Step(r);
            routines.RemoveAll(r => r.done);
        }

        static void Step(Coroutine r)
        {
            bool more = false;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); }
            if (!more || r.done) { r.done = true; return; }
            r.wait = r.body.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds w) r.at = Time.time + w.seconds;
        }

        internal static void Schedule(Object owner, float delay, Action act) => timers.Add((owner, Time.time + delay, act));
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly timeScale / 60 seconds, unlike Unity, where deltaTime follows
        /// the real length of the frame.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    // In memory, and saved to a file when one is named.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string file;

        public static void Open(string path)
        {
            file = path;
            store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.strings.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Each Set writes the whole store to the file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { store.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { store.strings[key] = value; Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
    }

    // Reads Resources/<path>.json next to the program into a new object of the class it names.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o)) return o;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var json = File.ReadAllText(file);
            var className = JsonDocument.Parse(json).RootElement.GetProperty("class").GetString();
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
            return loaded[path] = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString());
        public static void LogWarning(object message) => Engine.Output("Warning: " + message);
        public static void LogError(object message) => Engine.Output("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("OpenURL: \"" + url + "\"");

        public static void Quit()
        {
            Engine.Output("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen, unlike Unity, where these give the real display size.
        /// </summary>
        public static int width = 1920, height = 1080, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class GUI
    {
        /// <summary>
        /// Only records the label in Engine.labels; unlike Unity, nothing is drawn.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add((position, text));
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor { UpperLeft }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets isPlaying, which nothing sets back to false; in Unity it turns false when the
        /// clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // Records the state played; a state given an event sends its message when it ends.
    public class Animator : Component
    {
        readonly Dictionary<string, (float length, string message)> events = new Dictionary<string, (float, string)>();
        public string state { get; private set; }

        /// <summary>
        /// SetEvent has no Unity counterpart: it stands in for an animation event and sends the
        /// message length seconds after Play starts that state.
        /// </summary>
        public void SetEvent(string stateName, float length, string message) => events[stateName] = (length, message);

        public void Play(string stateName)
        {
            state = stateName;
            if (events.TryGetValue(stateName, out var e)) Engine.Schedule(this, e.length, () => SendMessage(e.message));
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class Header : Attribute { public Header(string header) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // The build list (name, builder) is filled by the player; loads happen at the end of the frame.
    public static class SceneManager
    {
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static Scene active;

        public static int sceneCountInBuildSettings => buildList.Count;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' is not in the build settings");
            else LoadScene(index);
        }

        /// <summary>
        /// Progress rises by 0.3 at each end of a frame, up to 0.9, so it goes 0.3, 0.6, 0.9. With
        /// allowSceneActivation left true, the scene loads at the third end of a frame after the
        /// call; in Unity, progress follows the real loading.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
    }
}
