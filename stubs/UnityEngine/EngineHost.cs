// Plain stand-in for Unity's engine loop: EngineHost is the host side (for the player and the tests only) that
// steps frames, feeds the pointer and back key and sends OnApplicationPause; it also keeps the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Print(string line) { Output(line); }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int suppressActivation, loadingAsset;
		internal static bool inEndOfFrame;

		// Destroys every scene object at once (no callbacks) and clears time, input, PlayerPrefs, coroutines and the activity in front.
		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear(); pendingDestroy.Clear(); coroutines.Clear();
			Time.frame = 0;
			Input.Reset();
			PlayerPrefs.prefs.Clear();
			Random.Reset();
			RenderTexture.active = null;
			AndroidStandIns.Activity.front = null;
		}

		// One frame: input edges, Start, Update, coroutines, particles, LateUpdate, end-of-frame coroutines, pending Destroy, time.
		public static void Step()
		{
			Input.NextFrame();
			foreach (var mb in Behaviours()) if (!mb.started && mb.isActiveAndEnabled) Start(mb);
			foreach (var mb in Behaviours())
				if (!mb.destroyed && mb.isActiveAndEnabled)
				{
					if (!mb.started) Start(mb);
					Call(mb, "Update");
				}
			RunCoroutines(false);
			// Particles are aged and given off once a frame, after Update and coroutines but
			// before LateUpdate.
			foreach (var ps in Object.FindObjectsOfType<ParticleSystem>()) ps.Step();
			foreach (var mb in Behaviours()) if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			// Anything added to pendingDestroy during the sweep, as by OnDisable or OnDestroy, is
			// also destroyed this frame, since the loop repeats until the list stays empty.
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			Time.frame++;
		}

		public static void Run(float seconds)
		{
			// Seconds become frames at 30 a second, rounded up: 1 s gives 30 steps and 0.05 s
			// gives 2, while the 1e-4 keeps a product a hair over a whole number, such as
			// 30.000001, from adding a frame.
			int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void SetPointer(Vector3 screenPosition, bool down) { Input.pendingPos = screenPosition; Input.pendingDown = down; }
		/// <summary>
		/// The back key first closes the activity in front, as on a device, and reaches Input only
		/// when no activity is open.
		/// </summary>
		public static void PressBack() { if (!AndroidStandIns.Activity.Back()) Input.pendingBack = true; }

		public static void SendApplicationPause(bool paused)
		{
			foreach (var mb in Behaviours())
				if (!mb.destroyed && mb.isActiveAndEnabled)
				{
					var m = FindMethod(mb.GetType(), "OnApplicationPause", 1);
					if (m != null) Invoke(m, mb, new object[] { paused });
				}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void Start(MonoBehaviour mb)
		{
			mb.started = true;
			if (Call(mb, "Start") is System.Collections.IEnumerator e) mb.StartCoroutine(e);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.Ready(endOfFrame)) co.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Awake / OnEnable / OnDisable as the object's activity and the behaviour's enabled flag say; parents first.
		internal static void Refresh(GameObject go)
		{
			if (suppressActivation > 0 || go.isAsset) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (suppressActivation > 0 || mb.destroyed) return;
			if (mb.gameObject.activeInHierarchy)
			{
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
				else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			}
			else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				go.transform.Detach();
				Kill(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				KillComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (var c in go.components.ToArray()) KillComponent(c);
			foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void KillComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// A method by name (any visibility, most derived first) with at most one parameter, preferring `args` of them.
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out var found)) return found;
			for (var t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == args) ?? ms.FirstOrDefault();
			}
			return methods[(type, name, args)] = found;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0);
			return m == null || m.GetParameters().Length != 0 ? null : Invoke(m, mb, null);
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			Print("[error] " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}
	}
}
