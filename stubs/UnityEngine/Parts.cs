// Stand-in for the Unity engine, which can't be had here: GUI, audio, animation, particles, light,
// rendering state and assets. Nothing is drawn or heard; each part keeps the state that a host reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Font : Object { }

    public class GUISkin : Object { }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public bool stretchWidth;
        public bool stretchHeight;
    }

    /// <summary>Records what is drawn in Host.drawn; a button is pressed when the frame's click lies in it,
    /// and the first button that takes a click uses it up.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; set; }

        static void Draw(string kind, Rect position, string text, Texture2D image)
        {
            Host.drawn.Add(new Drawn(kind, position, text, image == null ? null : image.name));
        }
        public static bool Button(Rect position, Texture2D image)
        {
            Draw("Button", position, null, image);
            if (Host.click == null || !position.Contains(Host.click.Value)) return false;
            Host.click = null;
            return true;
        }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, style.normal.background); }
        public static void Label(Rect position, Texture2D image) { Draw("Label", position, null, image); }
        public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style.normal.background); }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>A clip started with Play stops after its length unless loop is set. Each start is listed in Host.clips.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        bool playing;
        float startedAt;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Started(clip);
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip oneShot) { Started(oneShot); }
        void Started(AudioClip started)
        {
            if (started != null) Host.clips.Add(new PlayedClip(this, started, mute));
        }
    }

    public class Animation : Behaviour { }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        public bool inPlayback { get; private set; }

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public bool GetBool(string name) { return values.TryGetValue(name, out var v) && (bool)v; }
        public int GetInteger(string name) { return values.TryGetValue(name, out var v) ? (int)v : 0; }
        public IEnumerable<KeyValuePair<string, object>> parameters { get { return values.OrderBy(p => p.Key); } }
        public void StartPlayback() { inPlayback = true; }
        public void StopPlayback() { inPlayback = false; }
        internal override void Cloned() { values = new Dictionary<string, object>(values); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Material source)
        {
            name = source?.name;
            color = source?.color ?? Color.white;
            if (source != null) offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out var v) ? v : default; }
    }

    /// <summary>Each renderer has its own material, and a clone gets a copy of it.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material(null);
        internal override void Cloned() { material = new Material(material); }
    }

    public class Camera : Behaviour
    {
        /// <summary>The Camera on the live object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.Objects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }
}
