// Plain stand-in for Unity's engine: Rect, Bounds, Ray, RaycastHit and Gradient.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin => x;
		public float yMin => y;
	}

	public struct Bounds
	{
		Vector3 m_Center, m_Extents;
		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
		public Vector3 center => m_Center;
		public Vector3 extents { get => m_Extents; set => m_Extents = value; }
		public Vector3 size => m_Extents * 2f;
		public Vector3 min => m_Center - m_Extents;
		public Vector3 max => m_Center + m_Extents;
		void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }

		// Ray against an axis-aligned box: entry distance (0 when starting inside) and the entry face's normal.
		internal static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float dist, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0;
			dist = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			if (tmin < 0 || axis < 0) return true; // starts inside: distance 0, no normal
			dist = tmin;
			normal[axis] = sign;
			return true;
		}
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin => m_Origin;
		public Vector3 direction => m_Direction;
		public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}

	public struct GradientColorKey
	{
		public Color color; public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

		public void SetKeys(GradientColorKey[] colors, GradientAlphaKey[] alphas)
		{
			colorKeys = (GradientColorKey[])colors.Clone(); alphaKeys = (GradientAlphaKey[])alphas.Clone();
			Array.Sort(colorKeys, (a, b) => a.time.CompareTo(b.time));
			Array.Sort(alphaKeys, (a, b) => a.time.CompareTo(b.time));
		}

		public Color Evaluate(float t)
		{
			Color c = Color.white;
			if (colorKeys.Length > 0)
			{
				int n = colorKeys.Length;
				if (t <= colorKeys[0].time) c = colorKeys[0].color;
				else if (t >= colorKeys[n - 1].time) c = colorKeys[n - 1].color;
				else
					for (int i = 1; i < n; i++)
						if (t <= colorKeys[i].time)
						{
							var a = colorKeys[i - 1]; var b = colorKeys[i];
							c = Color.Lerp(a.color, b.color, b.time > a.time ? (t - a.time) / (b.time - a.time) : 1f);
							break;
						}
			}
			c.a = 1f;
			if (alphaKeys.Length > 0)
			{
				int n = alphaKeys.Length;
				if (t <= alphaKeys[0].time) c.a = alphaKeys[0].alpha;
				else if (t >= alphaKeys[n - 1].time) c.a = alphaKeys[n - 1].alpha;
				else
					for (int i = 1; i < n; i++)
						if (t <= alphaKeys[i].time)
						{
							var a = alphaKeys[i - 1]; var b = alphaKeys[i];
							c.a = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (t - a.time) / (b.time - a.time) : 1f);
							break;
						}
			}
			return c;
		}
	}
}
