// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject), with Unity's null for destroyed objects and copying for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string name_ = "";
		public virtual string name { get => name_; set => name_ = value; }
		internal bool destroyed;

		/// <summary>Unity's null: a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o is null && this == null;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = SourceOf(original);
			Transform t = go.transform;
			return Copy(original, go, t.position, t.rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Copy(original, SourceOf(original), position, rotation);

		static GameObject SourceOf(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return g;
			if (original is Component c) return c.gameObject;
			// Any other Object, such as a ScriptableObject or a Material, throws here, whereas
			// Unity's Instantiate copies those too.
			throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
		}

		static T Copy<T>(T original, GameObject source, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = GameObject.CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c) Serializer.CopyFields((Component)pair.Key, c, map);
			root.transform.SetWorld(position, rotation);
			Engine.AddRoot(root);
			Engine.Awaken(root);
			return (T)map[original];
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			Engine.QueueDestroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().Where(c => c != null).ToArray();
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool asset;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			if (!Engine.building_asset) Engine.AddRoot(this);
			else asset = true;
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => !destroyed && !IsAsset && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsAsset { get { for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.asset) return true; return false; } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (was && !activeInHierarchy) Engine.Deactivated(this);
			else if (!was && activeInHierarchy) Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Awaken(this);
			return c;
		}
		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		/// <summary>
		/// This compares whole names only, so a path such as "A/B" finds nothing, whereas Unity's
		/// Find also accepts a hierarchy path.
		/// </summary>
		public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives null here, and an empty array in FindGameObjectsWithTag
		/// below, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			bool was = Engine.building_asset;
			Engine.building_asset = true;
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
			Engine.building_asset = was;
			go.asset = false;
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) t.SetParentLocal(parent);
			foreach (Component c in src.components.Skip(1))
			{
				if (c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t, map);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		/// <summary>Copies the engine's own state from src, with references inside the copied hierarchy remapped.</summary>
		internal virtual void CopyFrom(Component src, Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { enabled = ((Behaviour)src).enabled; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, 0);
		public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, 1);
		Coroutine StartCoroutine(string methodName, object value, int count)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, count);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			var routine = (IEnumerator)m.Invoke(this, count == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
	}

	/// <summary>Copies a script's serialized fields (public, or marked SerializeField) as Unity does on Instantiate.</summary>
	static class Serializer
	{
		/// <summary>
		/// Every public field is copied, including readonly ones and ones marked NonSerialized, and
		/// a field holding a plain class instance is shared with the copy; Unity skips those fields
		/// and gives the copy its own instance of a serializable class.
		/// </summary>
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			dst.CopyFrom(src, map);
			if (src.GetType().Assembly == typeof(Object).Assembly) return;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		internal static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The type passed in is not stored and AddComponent never reads this attribute, so required
	/// components are not added, unlike Unity, which adds them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
