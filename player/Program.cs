// The player: does Unity's part. Builds the scene (Scene.Build), then turns typed commands, one a
// line from the file named on the command line or from standard input, into frames and touches
// through the engine stand-in's host side (UnityEngine.EngineHost). '#' starts a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Scene.Build();
			string line;
			while ((line = input.ReadLine()) != null)
			{
				try { Commands.Run(line); }
				catch (Exception e) { EngineHost.Print("[exception] " + e); }
			}
			return 0;
		}
	}

	// Something that can be tapped: an active object with an enabled collider, on screen.
	public record Target(string Path, GameObject Object, Vector3 Point);

	public static class Commands
	{
		// Runs one command line: wait S, look, tap PATH, drag X1 Y1 X2 Y2, back, pause, resume.
		public static void Run(string line)
		{
			int hash = line.IndexOf('#');
			line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
			if (line.Length == 0)
				return;
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string arg = line.Substring(w[0].Length).Trim();
			EngineHost.Print("> " + line);
			switch (w[0])
			{
				case "wait": EngineHost.Run(F(w[1])); break;
				case "look":
					foreach (var t in Look())
						EngineHost.Print("look: " + t.Path + " @ " + Mathf.RoundToInt(t.Point.x) + "," + Mathf.RoundToInt(t.Point.y));
					break;
				case "tap": Tap(arg); break;
				case "drag": Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0)); break;
				case "back": EngineHost.PressBack(); EngineHost.Run(0.1f); break;
				case "pause": EngineHost.SendApplicationPause(true); EngineHost.Step(); break;
				case "resume": EngineHost.SendApplicationPause(false); EngineHost.Step(); break;
				default: EngineHost.Print("[player] unknown command: " + line); break;
			}
		}

		// The active objects that can be tapped: an enabled BoxCollider2D seen by the GUI camera, or
		// an enabled 3D collider seen by the main camera, with its centre on screen.
		public static List<Target> Look()
		{
			var list = new List<Target>();
			Camera gui = GuiCamera();
			foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
				if (c.enabled)
					Add(list, c.gameObject, c.bounds.center, gui);
			foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>())
				if (c.enabled)
					Add(list, c.gameObject, c.bounds.center, Camera.main);
			return list;
		}

		static void Add(List<Target> list, GameObject go, Vector3 centre, Camera cam)
		{
			if (cam == null || (cam.cullingMask & (1 << go.layer)) == 0)
				return;
			Vector3 p = cam.WorldToScreenPoint(centre);
			if (!OnScreen(p))
				return;
			list.Add(new Target(PathOf(go.transform), go, p));
		}

		// Names from the top down, as GameObject.Find takes them, without a camera at the top (GUICamera).
		static string PathOf(Transform t)
		{
			string path = t.name;
			for (t = t.parent; t != null; t = t.parent)
				if (t.parent != null || t.GetComponent<Camera>() == null)
					path = t.name + "/" + path;
			return path;
		}

		// The screen point of the object GameObject.Find(path) gives (its collider's centre).
		public static Vector3? PointOf(string path)
		{
			var go = GameObject.Find(path);
			if (go != null)
			{
				var c2 = go.GetComponent<Collider2D>();
				var c3 = go.GetComponent<Collider>();
				if (c2 != null)
					return GuiCamera().WorldToScreenPoint(c2.bounds.center);
				if (c3 != null)
					return Camera.main.WorldToScreenPoint(c3.bounds.center);
			}
			return null;
		}

		// Press and release on the object's screen point, then a second of frames (a Button ignores
		// a tap within a second of its last click).
		public static bool Tap(string path)
		{
			Vector3? p = PointOf(path);
			if (p == null)
			{
				EngineHost.Print("[player] not found: " + path);
				return false;
			}
			Vector3 at = new Vector3(p.Value.x, p.Value.y, 0);
			if (!OnScreen(p.Value))
			{
				EngineHost.Print("[player] off screen: " + path + " @ " + Mathf.RoundToInt(at.x) + "," + Mathf.RoundToInt(at.y));
				return false;
			}
			EngineHost.SetPointer(at, false);
			EngineHost.Step();
			EngineHost.SetPointer(at, true);
			EngineHost.Step();
			EngineHost.SetPointer(at, false);
			EngineHost.Run(1f);
			return true;
		}

		// Press at from, move in steps over half a second to to, release (screen pixels).
		public static void Drag(Vector3 from, Vector3 to)
		{
			EngineHost.SetPointer(from, false);
			EngineHost.Step();
			EngineHost.SetPointer(from, true);
			EngineHost.Step();
			for (int i = 1; i <= 15; i++)
			{
				EngineHost.SetPointer(Vector3.Lerp(from, to, i / 15f), true);
				EngineHost.Step();
			}
			EngineHost.SetPointer(to, false);
			EngineHost.Step();
		}

		static bool OnScreen(Vector3 p)
		{
			return p.z >= 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
		}

		static Camera GuiCamera()
		{
			var go = GameObject.FindGameObjectWithTag("GUICamera");
			return go != null ? go.GetComponent<Camera>() : null;
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
