// Plain stand-in for Unity's engine: Renderer, SpriteRenderer, MeshRenderer, Material and Shader (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		[NonSerialized] bool m_OwnMaterial; // this renderer's own copy was made (a clone makes its own again)
		public int sortingOrder;

		public bool enabled { set { } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Material sharedMaterial { set { m_Material = value; m_OwnMaterial = false; } }
		// the first get copies the shared material for this renderer alone, as Unity does
		public Material material
		{
			get
			{
				if (!m_OwnMaterial)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material(Shader.Find(DefaultShader));
					m_OwnMaterial = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_OwnMaterial = true; }
		}
		internal virtual string DefaultShader => "Diffuse";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override string DefaultShader => "Sprites/Default";

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds s = sprite.bounds;
				Transform t = transform;
				var b = new Bounds(t.TransformPoint(s.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(t.TransformPoint(s.center + Vector3.Scale(s.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	// without meshes: a unit cube (a quad when flat) under the transform
	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				var b = new Bounds(t.position, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f)));
				return b;
			}
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out var s)) { found[name] = s = new Shader(); s.name = name; s.isAsset = true; }
			return s;
		}
	}

	// properties by name; color is "_Color", mainTexture "_MainTex"
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}

		T Get<T>(string n, T fallback) => m_Props.TryGetValue(n, out var v) && v is T t ? t : fallback;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetColor(string n, Color c) => m_Props[n] = c;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTexture(string n, Texture t) => m_Props[n] = t;
		public void SetVector(string n, Vector4 v) => m_Props[n] = v;
	}
}
