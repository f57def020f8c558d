// Plain stand-in for Unity's engine: Physics queries and the colliders (no simulation: rays and sphere casts
// are tested against each enabled collider's box or bounds).
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray, 0f, maxDistance, layerMask, out hit);

		public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(ray, radius, maxDistance, layerMask, out _);

		// nearest hit among enabled colliders of active objects on the mask's layers
		static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default;
			bool any = false;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Intersect(ray, radius, out float d, out Vector3 n) && d <= maxDistance && (!any || d < hit.distance))
				{
					any = true;
					hit = new RaycastHit { point = ray.GetPoint(d) - n * radius, normal = n, distance = d, collider = c };
				}
			}
			return any;
		}
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// distance along the ray to the first touch of a sphere of that radius, and the surface normal there;
		// rays starting inside do not hit
		internal virtual bool Intersect(Ray ray, float radius, out float dist, out Vector3 normal)
		{
			Bounds b = bounds;
			b.extents += Vector3.one * radius;
			return Bounds.Slab(ray.origin, ray.direction, b.min, b.max, out dist, out normal) && normal != Vector3.zero;
		}

		// world bounds of a local box under this transform
		internal Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public override Bounds bounds => WorldBounds(center, size);

		// by the oriented box: the ray in the box's local space
		internal override bool Intersect(Ray ray, float radius, out float dist, out Vector3 normal)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 s = t.lossyScale, pad = new Vector3(radius / Math.Max(Math.Abs(s.x), 1e-6f), radius / Math.Max(Math.Abs(s.y), 1e-6f), radius / Math.Max(Math.Abs(s.z), 1e-6f));
			if (!Bounds.Slab(o, d, center - size * 0.5f - pad, center + size * 0.5f + pad, out dist, out Vector3 n) || n == Vector3.zero)
			{ normal = Vector3.zero; return false; }
			normal = t.TransformDirection(new Vector3(n.x * Math.Sign(s.x), n.y * Math.Sign(s.y), n.z * Math.Sign(s.z))).normalized;
			return true;
		}
	}

	// tested by its renderer's bounds (a unit cube under the transform without one)
	public class MeshCollider : Collider
	{
		public override Bounds bounds
		{
			get { var r = GetComponent<Renderer>(); return r != null ? r.bounds : WorldBounds(Vector3.zero, Vector3.one); }
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		// takes its size from the object's sprite, as Unity does when the collider is added
		internal override void OnAttached()
		{
			var sr = GetComponent<SpriteRenderer>();
			if (sr == null || sr.sprite == null) return;
			Bounds b = sr.sprite.bounds;
			size = b.size; offset = b.center;
		}

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				var b = new Bounds(t.TransformPoint(offset), Vector3.zero);
				for (int i = 0; i < 4; i++)
					b.Encapsulate(t.TransformPoint(new Vector3(offset.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f), offset.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f), 0)));
				return b;
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			// the point at the collider's depth, in local space
			Transform t = transform;
			Vector3 p = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
			return Math.Abs(p.x - offset.x) <= Math.Abs(size.x) * 0.5f && Math.Abs(p.y - offset.y) <= Math.Abs(size.y) * 0.5f;
		}
	}
}
