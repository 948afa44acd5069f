// Stand-in for the Unity engine: plain 2D physics. Bodies move by their velocity each fixed step;
// colliders are circles and boxes (a polygon counts as the box around its points), without rotation,
// and send OnTriggerEnter2D to both objects when they start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		/// <summary>With a mass of 1: an impulse changes the velocity at once, a force over one fixed step.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
			velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			var r = (Rigidbody2D)src; velocity = r.velocity; gravityScale = r.gravityScale;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		internal abstract bool IsCircle { get; }
		/// <summary>Half extents of the box, or the radius in x for a circle, before scale.</summary>
		internal abstract Vector2 Extent { get; }
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); offset = ((Collider2D)src).offset; }

		internal void World(out Vector2 centre, out Vector2 half)
		{
			Vector3 s = ScaleOf(transform);
			centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			half = IsCircle ? Vector2.one * Extent.x * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) : new Vector2(Extent.x * Math.Abs(s.x), Extent.y * Math.Abs(s.y));
		}
		static Vector3 ScaleOf(Transform t) => t.parent == null ? t.localScale : Vector3.Scale(ScaleOf(t.parent), t.localScale);
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override bool IsCircle => true;
		internal override Vector2 Extent => new Vector2(radius, radius);
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); radius = ((CircleCollider2D)src).radius; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override bool IsCircle => false;
		internal override Vector2 Extent => size / 2;
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); size = ((BoxCollider2D)src).size; }
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		internal override bool IsCircle => false;
		internal override Vector2 Extent =>
			points.Length == 0 ? Vector2.zero : new Vector2(points.Max(p => Math.Abs(p.x)), points.Max(p => Math.Abs(p.y)));
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); points = ((PolygonCollider2D)src).points; }
	}

	public static class LayerMask
	{
		internal static readonly string[] names = new string[32];
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		/// <summary>Host-facing: the project's layer names.</summary>
		public static void SetName(int layer, string name) => names[layer] = name;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() => touching.Clear();

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in Engine.ActiveObjects().SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
				rb.transform.position += (Vector3)(rb.velocity * dt);

			var cols = Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
			int n = cols.Count;
			var centre = new Vector2[n]; var half = new Vector2[n];
			for (int i = 0; i < n; i++) cols[i].World(out centre[i], out half[i]);
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enter = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (cols[i].gameObject == cols[j].gameObject) continue;
					Vector2 d = centre[i] - centre[j];
					if (Math.Abs(d.x) > half[i].x + half[j].x || Math.Abs(d.y) > half[i].y + half[j].y) continue;
					if (!Overlap(cols[i], centre[i], half[i], cols[j], centre[j], half[j])) continue;
					var key = (cols[i], cols[j]);
					now.Add(key);
					if (!touching.Contains(key)) enter.Add(key);
				}
			touching = now;
			// Both sides of each pair found in the step get their message, whatever the first message did.
			foreach (var (a, b) in enter)
			{
				Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
				Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
			}
		}

		static bool Overlap(Collider2D a, Vector2 ca, Vector2 ha, Collider2D b, Vector2 cb, Vector2 hb)
		{
			if (a.IsCircle && b.IsCircle) return (ca - cb).magnitude <= ha.x + hb.x;
			if (!a.IsCircle && !b.IsCircle) return true;
			if (a.IsCircle) { (ca, cb) = (cb, ca); (ha, hb) = (hb, ha); }
			// ca/ha is now the box, cb/hb the circle
			float dx = Math.Max(Math.Abs(cb.x - ca.x) - ha.x, 0), dy = Math.Max(Math.Abs(cb.y - ca.y) - ha.y, 0);
			return dx * dx + dy * dy <= hb.x * hb.x;
		}
	}
}
