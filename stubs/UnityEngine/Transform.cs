// Stand-in for the Unity engine: Transform, the hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parent_;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => parent_;
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				SetParentLocal(value);
				SetWorld(p, r);
			}
		}

		internal void SetParentLocal(Transform p)
		{
			bool was = gameObject.activeInHierarchy;
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = p;
			if (p != null) p.children.Add(this);
			if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
			else if (!was && gameObject.activeInHierarchy) Engine.Awaken(gameObject);
		}

		internal void SetWorld(Vector3 p, Quaternion r) { position = p; rotation = r; }

		/// <summary>
		/// This is private here, though Unity's lossyScale is public; it multiplies each axis by
		/// the parent's and ignores rotated parents.
		/// </summary>
		Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

		public Vector3 position
		{
			get => parent_ == null ? localPosition : parent_.position + parent_.rotation * Vector3.Scale(parent_.lossyScale, localPosition);
			set
			{
				if (parent_ == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(parent_.rotation) * (value - parent_.position), s = parent_.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => parent_ == null ? localRotation : parent_.rotation * localRotation;
			set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>Rotates about the object's own axes (z, then x, then y, as Unity's Euler order).</summary>
		public void Rotate(float x, float y, float z) =>
			localRotation = localRotation * Quaternion.AngleAxis(y, Vector3.up) * Quaternion.AngleAxis(x, Vector3.right) * Quaternion.AngleAxis(z, Vector3.forward);

		/// <summary>Iterates over a copy, so children may leave while the loop runs.</summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
