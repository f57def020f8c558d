// Plain stand-in for Unity's engine: GameObject (components, activation, Find, SendMessage, CreatePrimitive).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_Active = true;
		readonly Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			if (EngineHost.loadingAsset > 0) isAsset = true; else EngineHost.objects.Add(this);
			m_Transform = (Transform)Attach(new Transform());
		}

		internal Component Attach(Component c) { c.m_GameObject = this; components.Add(c); return c; }

		public Transform transform { get { return m_Transform; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored as the tag here, unlike Unity, where assigning a tag not defined in
		/// the project raises the same "is not defined" UnityException that FindGameObjectWithTag
		/// throws.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return !isAsset && !destroyed && ActiveChain; } }
		// active by its own and its parents' flags (assets included)
		internal bool ActiveChain { get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.ActiveChain); } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			EngineHost.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Cloner.New(type));
			c.OnAttached();
			if (c is MonoBehaviour mb) EngineHost.RefreshBehaviour(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			if (!ActiveChain) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_Transform)
				if ((c = child.gameObject.GetComponentInChildren(type)) != null) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool inactive)
		{
			if (!inactive && !go.m_Active) return;
			foreach (var c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.m_Transform) Collect(child.gameObject, list, inactive);
		}

		// Calls a public or private method of that name (no argument or one) on every component.
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed) continue;
				var m = EngineHost.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
				if (m == null) continue;
				received = true;
				var ps = m.GetParameters();
				EngineHost.Invoke(m, c, ps.Length == 0 ? null : new[] { value });
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		// "B" finds an active object named B; "A/B" an active B whose parent is named A (and so on up).
		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			foreach (var go in EngineHost.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				var t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			if (!TagManager.IsTag(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
			foreach (var go in EngineHost.objects) if (go.activeInHierarchy && go.m_Tag == tag) return go;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			// Every primitive gets only a MeshRenderer and a MeshCollider here. Unity also adds a
			// MeshFilter holding the shape's mesh, and gives a cube a BoxCollider and a sphere a
			// SphereCollider.
			go.AddComponent<MeshCollider>();
			return go;
		}
	}
}
