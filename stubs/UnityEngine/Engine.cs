// Stand-in for the Unity player's frame loop, scene loading, time, input and log; the host drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object target, double due)> destroys = new List<(Object, double)>();
        internal static double now;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pendingScene = -1;
        static readonly StringBuilder output = new StringBuilder();
        public static int loadedLevel;
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>The behaviours of every GameObject active in the hierarchy.</summary>
        public static IEnumerable<MonoBehaviour> ActiveBehaviours => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());

        /// <summary>A fresh engine: no scenes, time, input or output; the first Load clears the old objects.</summary>
        public static void Reset()
        {
            scenes.Clear();
            now = 0;
            Time.timeScale = 1;
            pendingScene = -1;
            quit = false;
            output.Clear();
            Input.Clear();
        }

        /// <summary>Registers a scene builder; scenes take their build index in the order they are added.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static string SceneName => scenes[loadedLevel].name;

        internal static void LoadAtFrameEnd(int index) => pendingScene = index;
        internal static void LoadAtFrameEnd(string name) => pendingScene = scenes.FindIndex(s => s.name == name);

        /// <summary>Every GameObject of the old scene goes, then the builder makes the new one.</summary>
        public static void Load(int index)
        {
            foreach (var o in objects.ToList()) Remove(o);
            invokes.Clear();
            destroys.Clear();
            loadedLevel = index;
            Debug.Log("scene " + scenes[index].name);
            scenes[index].build();
        }

        public static void Frame()
        {
            // A fixed sixtieth of a second times timeScale, where Unity measures each real frame.
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            var live = ActiveBehaviours.ToList();
            // Awake waits for the next Frame here, while Unity calls it as soon as an active
            // object is created or a component is added.
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live.Where(b => !b.destroyed && b.gameObject.activeInHierarchy)) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= now).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (!i.behaviour.destroyed) Call(i.behaviour, i.method);
            }
            foreach (var d in destroys.Where(d => d.due <= now).ToList())
            {
                destroys.Remove(d);
                Remove(d.target);
            }
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
            Input.Clear();
        }

        /// <summary>Calls a behaviour's method by name, private ones too; an exception is logged as Unity does.</summary>
        public static void Call(MonoBehaviour b, string method, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static void Remove(Object o)
        {
            if (o is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.parent = null;
                foreach (var k in go.components.ToList()) Remove(k);
                objects.Remove(go);
            }
        }

        internal static void Log(object message) => output.AppendLine(message?.ToString());

        /// <summary>What the game printed since the last call.</summary>
        public static string TakeOutput()
        {
            var s = output.ToString();
            output.Clear();
            return s;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp, escape;

        public static bool GetMouseButtonDown(int button) => mouseDown;
        /// <summary>
        /// The button number is ignored, so every button reports one shared state; Unity tracks
        /// each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
        internal static void Clear() => mouseDown = mouseHeld = mouseUp = escape = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static void LoadLevel(string name) => Engine.LoadAtFrameEnd(name);
        public static void LoadLevel(int index) => Engine.LoadAtFrameEnd(index);

        public static void Quit()
        {
            Debug.Log("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Debug.Log("open " + url);
    }

    /// <summary>
    /// Kept only in memory with no Save, unlike Unity, which writes prefs to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)(random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
    }
}
