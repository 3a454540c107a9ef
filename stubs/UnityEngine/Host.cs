// Stand-in for the Unity engine, which can't be had here: the frame loop, scene loading, input,
// time, saved preferences and resources. Host holds the calls that a program running a scene needs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record Drawn(string kind, Rect rect, string text, string texture);
    public record PlayedClip(AudioSource source, AudioClip clip, bool muted);

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<Object, float> due = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string levelToLoad;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static Vector2? click, nextClick;

        public static float frameTime = 1 / 30f;
        public static int frame { get; private set; }
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();
        /// <summary>The clips that started in the last frame.</summary>
        public static readonly List<PlayedClip> clips = new List<PlayedClip>();

        public static void Register(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every object and builds the named scene anew; static fields stay.</summary>
        public static void Load(string name)
        {
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear();
            due.Clear();
            started.Clear();
            touching.Clear();
            scenes[name]();
        }

        /// <summary>Marks an object the scene keeps only to instantiate: nothing updates, finds or collides with it.</summary>
        public static void MakeTemplate(GameObject template) { template.template = true; }

        public static void Hold(string axis, float value) { axes[axis] = value; }
        public static void Press(string button) { nextButtons.Add(button); }
        public static void Press(KeyCode key) { nextKeys.Add(key); }
        /// <summary>A click at a screen point, top left 0,0, for the next frame.</summary>
        public static void Click(float x, float y) { nextClick = new Vector2(x, y); }

        /// <summary>The live objects: not destroyed, active and not templates.</summary>
        public static List<GameObject> Objects() { return objects.Where(IsLive).ToList(); }
        internal static bool IsLive(GameObject g) { return !g.destroyed && g.activeInHierarchy && !g.isTemplate; }

        /// <summary>Runs one frame: Start, Update, physics, OnGUI, then the destroys that are due.</summary>
        public static void Step()
        {
            frame++;
            // Every frame lasts exactly frameTime, so Time.time after frame n is n × frameTime.
            // Unity measures real elapsed time instead.
            Time.deltaTime = frameTime;
            Time.time = frame * frameTime;
            (buttons, nextButtons) = (nextButtons, buttons);
            (keys, nextKeys) = (nextKeys, keys);
            (click, nextClick) = (nextClick, null);
            nextButtons.Clear();
            nextKeys.Clear();
            clips.Clear();
            foreach (var b in Behaviours())
                if (started.Add(b)) Call(b, "Start");
            foreach (var b in Behaviours()) Call(b, "Update");
            // Trigger messages come after every Update of the frame here. Unity sends them from
            // its physics step, before Update.
            Triggers();
            drawn.Clear();
            foreach (var b in Behaviours()) Call(b, "OnGUI");
            // Objects due for destruction still get OnGUI this frame and are removed only at the
            // end of Step. Unity destroys them after the Update loop, before rendering.
            foreach (var pair in due.Where(d => d.Value <= Time.time + 1e-4f).ToList())
            {
                due.Remove(pair.Key);
                Kill(pair.Key);
            }
            buttons.Clear();
            keys.Clear();
            if (levelToLoad != null)
            {
                var level = levelToLoad;
                levelToLoad = null;
                Load(level);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var b in Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (!b.destroyed && IsLive(b.gameObject)) yield return b;
        }

        /// <summary>Calls a script's method by name, private or public, as the engine's messages do.
        /// An exception is logged and the frame goes on, as in the engine.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return false;
            try { method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.Log(e); }
            return true;
        }

        internal static void Kill(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            g.transform.parent = null;
            g.destroyed = true;
            foreach (var part in g.components) part.destroyed = true;
            objects.Remove(g);
        }

        internal static List<Collider> Colliders()
        {
            return Objects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit where a trigger and another collider begin or stop overlapping.</summary>
        static void Triggers()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any pair that includes a trigger counts here, with no Rigidbody needed on
                    // either side. Unity needs a Rigidbody or CharacterController on at least one
                    // of the two.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Collider.Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Tell(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.enabled && p.Item2.enabled && !p.Item1.destroyed && !p.Item2.destroyed).ToList())
                Tell(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, message, b);
            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, message, a);
        }
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(string name) { Host.levelToLoad = name; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here, while in Unity Screen.width and Screen.height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    /// <summary>
    /// Only these four keys exist besides None, and their numeric values differ from Unity's
    /// KeyCode.
    /// </summary>
    public enum KeyCode { None, H, J, K, P }

    public static class Input
    {
        public static float GetAxisRaw(string axisName) { return Host.axes.TryGetValue(axisName, out var v) ? v : 0; }
        public static bool GetButtonDown(string buttonName) { return Host.buttons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
        public static void ResetInputAxes()
        {
            Host.axes.Clear();
            Host.buttons.Clear();
            Host.keys.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Kept in a small text file of key=value lines, read and written on each call.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                : new Dictionary<string, string>();
        }
        public static bool HasKey(string key) { return Read().ContainsKey(key); }
        public static float GetFloat(string key)
        {
            return Read().TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        }
        public static void SetFloat(string key, float value)
        {
            var all = Read();
            all[key] = value.ToString("R", CultureInfo.InvariantCulture);
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Loads from the Resources folder beside the program: a picture gives a Texture2D and a font file a Font.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var found)) return found;
            var folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var ext = Path.GetExtension(file).ToLowerInvariant();
            // File contents are never read here. A picture gives a 1 by 1 texture and a font a
            // bare Font, both named after the path. Unity loads the asset itself.
            return loaded[path] = ext == ".ttf" || ext == ".otf" ? new Font { name = path } : new Texture2D(1, 1) { name = path };
        }
    }
}
