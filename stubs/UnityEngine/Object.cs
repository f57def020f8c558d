// Plain stand-in for Unity's engine: UnityEngine.Object (null-when-destroyed, Instantiate, Destroy, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool isAsset;
		string m_Name;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_Name ?? ""; }
			set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return Dead(b);
			if ((object)b == null) return Dead(a);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, default, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, default, default); }

		public static void Destroy(Object obj) { if (obj) EngineHost.pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the object alive when a new scene
		/// is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			// Only components of objects are gathered. Asking for typeof(GameObject) gives an
			// empty array here, unlike Unity, which returns the active GameObjects.
			foreach (var go in EngineHost.objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	public class UnityException : Exception { public UnityException(string m) : base(m) { } }

	// Instantiate: copies a hierarchy (or a ScriptableObject / TextAsset), remapping references into it.
	static class Cloner
	{
		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(new RefEq());
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)New(original.GetType());
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var root = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone;
			EngineHost.suppressActivation++;
			try
			{
				clone = CloneObject(root, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
				clone.name = root.name + "(Clone)";
				if (place) { clone.transform.localPosition = pos; clone.transform.localRotation = rot; }
			}
			finally { EngineHost.suppressActivation--; }
			EngineHost.Refresh(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.m_Active = src.activeSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.Attach((Component)New(c.GetType()));
			foreach (var child in st.children.ToArray())
				CloneObject(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		// made with its parameterless constructor, as Unity does; a class without one gets its shortest, with default arguments
		internal static object New(Type t)
		{
			var ctor = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First();
			return ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (f.DeclaringType.Assembly != engine &&
						(f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static bool Serializable(Type t)
		{
			// Custom classes and structs marked [Serializable] fail this test here. Instantiate
			// then leaves such fields at the copy's constructed values, unlike Unity, which copies
			// them.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e) n.SetValue(CopyValue(e, map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(CopyValue(e, map));
				return n;
			}
			return v;
		}
	}
}
