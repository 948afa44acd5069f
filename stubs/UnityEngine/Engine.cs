// Stand-in for the Unity engine: the host-facing part. It keeps the scene, calls the scripts'
// lifecycle methods by name, runs coroutines, steps time and physics, and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool building_asset;
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<Object> to_destroy = new HashSet<Object>();
		static readonly Dictionary<string, Action> scene_builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int level_to_load = -1;
		static bool in_end_of_frame;

		/// <summary>Frames stepped since the engine started.</summary>
		public static int FrameCount { get; private set; }
		/// <summary>Exceptions thrown by scripts and caught as Unity would.</summary>
		public static int ErrorCount { get; private set; }
		/// <summary>Clip names in the order they were played.</summary>
		public static readonly List<string> Played = new List<string>();
		/// <summary>Where the stand-in prints what Unity would log or show.</summary>
		public static Action<string> Log = Console.WriteLine;
		public static int LoadedLevel { get; private set; } = -1;
		public static bool QuitRequested { get; internal set; }

		/// <summary>Registers the builder of scene n, run by Application.LoadLevel(n).</summary>
		public static void RegisterScene(int n, Action build) => scene_builders[n.ToString()] = build;

		/// <summary>Makes a prefab: an asset that never runs and that Find does not see.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			bool was = building_asset;
			building_asset = true;
			try { var g = new GameObject(name); build?.Invoke(g); return g; }
			finally { building_asset = was; }
		}

		/// <summary>Forgets every object, coroutine and input and resets time; then loads scene n if given.</summary>
		public static void Reset(int level = -1)
		{
			foreach (GameObject g in scene) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			scene.Clear(); coroutines.Clear(); to_destroy.Clear(); Played.Clear();
			Physics2D.Reset(); Input.Set(); Input.Set();
			Time.Reset(); ErrorCount = 0; FrameCount = 0; QuitRequested = false; level_to_load = -1;
			if (level >= 0) LoadLevelNow(level);
		}

		internal static void RequestLevel(int n) => level_to_load = n;

		static void LoadLevelNow(int n)
		{
			foreach (GameObject g in scene.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			scene.Clear(); coroutines.Clear();
			LoadedLevel = n;
			if (!scene_builders.TryGetValue(n.ToString(), out Action build)) throw new UnityException("Scene " + n + " is not registered");
			build();
		}

		internal static void AddRoot(GameObject g)
		{
			scene.Add(g);
			foreach (Transform c in g.transform.children) AddRoot(c.gameObject);
		}

		internal static IEnumerable<GameObject> ActiveObjects() => scene.Where(g => g.activeInHierarchy);

		static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

		/// <summary>Calls Awake on every behaviour of an active hierarchy that has not had it, and restarts its animators.</summary>
		internal static void Awaken(GameObject root)
		{
			foreach (GameObject g in Tree(root).Where(g => g.activeInHierarchy).ToList())
				foreach (Component c in g.components.ToArray())
				{
					if (c is Animator a) a.Restart();
					if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && g.activeInHierarchy)
					{
						mb.awoken = true;
						Call(mb, "Awake");
					}
				}
		}

		/// <summary>A deactivated hierarchy loses its coroutines.</summary>
		internal static void Deactivated(GameObject root)
		{
			var gone = new HashSet<GameObject>(Tree(root));
			coroutines.RemoveAll(c => gone.Contains(c.owner.gameObject));
		}

		internal static void QueueDestroy(Object o) => to_destroy.Add(o);

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(k => k.owner == c);
				return;
			}
			GameObject g = o is Transform t ? t.gameObject : (GameObject)o;
			foreach (GameObject x in Tree(g).ToList())
			{
				foreach (Component k in x.components.ToArray())
					if (k is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			}
			foreach (GameObject x in Tree(g).ToList())
			{
				x.destroyed = true;
				foreach (Component k in x.components) k.destroyed = true;
				scene.Remove(x);
			}
			coroutines.RemoveAll(k => k.owner.destroyed);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters = -1)
		{
			var key = (type, name + "/" + parameters);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (parameters < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == parameters));
			return methods[key] = m;
		}

		/// <summary>Calls a script's message method if it has one; an exception is printed and counted, and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			catch (Exception ex) { Report(mb, ex); }
		}

		static void Report(Object o, Exception ex)
		{
			if (ex is TargetInvocationException t && t.InnerException != null) ex = t.InnerException;
			ErrorCount++;
			Log($"{o.GetType().Name}: {ex.GetType().Name}: {ex.Message}\n{ex.StackTrace}");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
				throw new UnityException($"Coroutine couldn't be started because the game object '{owner.gameObject.name}' is inactive!");
			var co = new Coroutine { owner = owner, method = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (name == null || c.method == name)).ToList()) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine p in coroutines.Where(p => p.waiting == c).ToList()) Advance(p);
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (true)
			{
				if (co.done) return;
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(co.owner, ex); Finish(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				if (y is Coroutine sub && sub.done) continue;
				co.waiting = y;
				co.frame = FrameCount;
				if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
				if (y is WaitForEndOfFrame && in_end_of_frame) co.frame = FrameCount + 1;
				return;
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && coroutines.Contains(c) && ready(c)) Advance(c);
		}

		static List<MonoBehaviour> Running() =>
			ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

		static void Run(string message)
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = Running().Where(b => !b.started).ToList();
				if (pending.Count == 0) break;
				foreach (MonoBehaviour b in pending)
					if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in Running())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		/// <summary>Steps one frame of 1/60 s times Time.timeScale.</summary>
		public static void Step()
		{
			FrameCount++;
			float dt = Time.FRAME * Time.timeScale;
			Time.time += dt;
			Time.fixed_accumulator += dt;
			while (Time.timeScale > 0 && Time.fixed_accumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				Time.fixed_accumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Resume(c => c.waiting is WaitForFixedUpdate);
			}
			Time.deltaTime = dt;
			Run("Update");
			Resume(c => c.waiting == null && c.frame < FrameCount || c.waiting is WaitForSeconds && Time.time >= c.until - 1e-5);
			foreach (Animator a in ActiveObjects().SelectMany(g => g.GetComponents<Animator>()).ToList()) a.Advance(dt);
			foreach (MonoBehaviour b in Running()) if (b.started) Call(b, "OnGUI");
			in_end_of_frame = true;
			Resume(c => c.waiting is WaitForEndOfFrame && c.frame <= FrameCount);
			in_end_of_frame = false;
			while (to_destroy.Count > 0)
			{
				var list = to_destroy.ToList();
				to_destroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Input.EndFrame();
			if (level_to_load >= 0) { int n = level_to_load; level_to_load = -1; LoadLevelNow(n); }
		}

		/// <summary>Steps n frames.</summary>
		public static void Step(int n) { for (int i = 0; i < n && !QuitRequested; i++) Step(); }
		/// <summary>Steps frames for that many seconds of unscaled time.</summary>
		public static void Seconds(float s) => Step((int)Math.Round(s / Time.FRAME));

		/// <summary>Calls a message (a trigger, an animation event) on every behaviour of an active object, enabled or not, as Unity does.</summary>
		internal static void Send(GameObject g, string method, object arg = null)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && g.activeInHierarchy) Call(b, method, arg);
		}
	}
}
