// Stand-in for the Unity engine: rendering data (nothing is drawn), the Animator with one clip of
// named events, sound output that is only recorded, Resources, Time, Input, Application, Screen,
// Cursor, Debug and GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Sprite : Object { public Sprite(string name) { this.name = name; } }

	public sealed class Material : Object
	{
		readonly HashSet<string> keywords = new HashSet<string>();
		public Vector2 mainTextureOffset { get; set; }
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; keywords.UnionWith(source.keywords); mainTextureOffset = source.mainTextureOffset; }
		public void EnableKeyword(string k) => keywords.Add(k);
		public void DisableKeyword(string k) => keywords.Remove(k);
		public bool IsKeywordEnabled(string k) => keywords.Contains(k);
	}

	public class Renderer : Component
	{
		Material shared, own;
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		/// <summary>As in Unity, the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get { if (own == null && shared != null) own = new Material(shared); return own; }
			set { own = value; shared = value; }
		}
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			var r = (Renderer)src; enabled = r.enabled; sortingLayerName = r.sortingLayerName; shared = r.own ?? r.shared;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map); var r = (SpriteRenderer)src; sprite = r.sprite; color = r.color;
		}
	}

	/// <summary>Host-facing: one animation clip, a length and named events at times.</summary>
	public sealed class AnimationClipData
	{
		public float length;
		public List<(float time, string method)> events = new List<(float, string)>();
		public AnimationClipData(float length, params (float, string)[] events) { this.length = length; this.events.AddRange(events); }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public AnimationClipData clip;
		float time = -1;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		/// <summary>
		/// A trigger is stored as the float 1 and never cleared, so GetFloat on its name then reads
		/// 1; Unity keeps triggers apart from floats and resets one once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) => floats[name] = 1;
		internal void Restart() => time = -1;
		/// <summary>Plays the clip with scaled time; each event calls its method on the object's behaviours.</summary>
		internal void Advance(float dt)
		{
			if (clip == null || !enabled || time > clip.length) return;
			float from = time, to = time < 0 ? 0 : time + dt;
			time = to;
			foreach (var (t, m) in clip.events.ToList())
				if (t > from && t <= to || from < 0 && t <= 0) Engine.Send(gameObject, m);
			if (time >= clip.length) time = clip.length + 1;
		}
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map); var a = (Animator)src; clip = a.clip;
			foreach (var p in a.floats) floats[p.Key] = p.Value;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AudioSource : Behaviour
	{
		double started = double.NegativeInfinity;
		public AudioClip clip { get; set; }
		/// <summary>
		/// Any value is kept here, while Unity clamps an AudioSource volume to the range 0 to 1.
		/// </summary>
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying => clip != null && started > double.NegativeInfinity && (loop || Time.time - started < clip.length);
		public void Play() { if (clip == null) return; started = Time.time; Engine.Played.Add(clip.name); }
		public void Stop() => started = double.NegativeInfinity;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> items = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object[]> folders = new Dictionary<string, Object[]>();
		/// <summary>Host-facing: registers an asset under its path.</summary>
		public static void Register(string path, Object asset) => items[path] = asset;
		/// <summary>Host-facing: registers the assets that LoadAll gives for a path, such as a sprite sheet.</summary>
		public static void RegisterAll(string path, params Object[] assets) => folders[path] = assets;
		public static void Unregister(string path) => items.Remove(path);
		public static Object Load(string path) => items.TryGetValue(path, out Object o) ? o : null;
		public static T[] LoadAll<T>(string path) where T : Object =>
			folders.TryGetValue(path, out Object[] a) ? a.OfType<T>().ToArray() : new T[0];
	}

	public static class Time
	{
		internal const float FRAME = 1f / 60f;
		internal static float fixed_accumulator;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static void Reset() { time = 0; deltaTime = 0; fixed_accumulator = 0; timeScale = 1; }
	}

	public enum KeyCode { None, Return, Escape, Space }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		/// <summary>Host-facing: what is held from now on (Fire1 Fire2 Fire3 Left Right Up Down Return Escape Space, click:text).</summary>
		public static void Set(params string[] inputs) => held = new HashSet<string>(inputs);
		internal static void EndFrame() => before = new HashSet<string>(held.Where(h => !h.StartsWith("click:")));
		/// <summary>
		/// A name that is not set up gives false here, and an unknown axis gives 0 in GetAxisRaw,
		/// unlike Unity, which throws for both.
		/// </summary>
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
		public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Axis("Right", "Left") : axis == "Vertical" ? Axis("Up", "Down") : 0;
		static float Axis(string plus, string minus) => (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
		internal static bool Clicked(string text) => held.Contains("click:" + text);
	}

	public static class GUI
	{
		/// <summary>
		/// Nothing is drawn and the Rect is ignored; this gives true on every frame until the
		/// host's next Input.Set removes the click, whereas Unity's Button is true only in the
		/// frame of the click.
		/// </summary>
		public static bool Button(Rect position, string text) => Input.Clicked(text);
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.RequestLevel(index); Engine.Log("LoadLevel " + index); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Log("Application.Quit"); }
	}

	public static class Screen
	{
		public static bool fullScreen { get; set; }
		/// <summary>
		/// This is a fixed list of two modes unless the host sets it, whereas Unity reports the
		/// display's supported modes.
		/// </summary>
		public static Resolution[] resolutions { get; set; } = { new Resolution { width = 800, height = 600 }, new Resolution { width = 1920, height = 1080 } };
		public static void SetResolution(int width, int height, bool full)
		{
			fullScreen = full;
			Engine.Log($"Screen {width}x{height} fullScreen={full}");
		}
	}

	public static class Cursor
	{
		static bool visible_ = true;
		public static bool visible { get => visible_; set { if (visible_ != value) Engine.Log("Cursor.visible = " + value); visible_ = value; } }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log(message?.ToString());
	}
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>Stand-in for Unity's camera image effect: only its intensity is kept.</summary>
	public class ScreenOverlay : UnityEngine.Behaviour
	{
		public float intensity = 0f;
	}
}
