// Plain stand-in for Unity's engine: Debug, Application, PlayerPrefs (in memory) and Random (seeded, repeatable).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print("[log] " + message); }
		public static void LogWarning(object message) { EngineHost.Print("[warning] " + message); }
		public static void LogError(object message) { EngineHost.Print("[error] " + message); }
	}

	public static class Application
	{
		/// <summary>
		/// Fixed false in this stub, while Unity gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("BLANK_DATA");
				var path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PersistentData" : env);
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Memory only: this stub saves nothing between runs, unlike Unity's PlayerPrefs.
		/// </summary>
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out var v) ? v : ""; }
	}

	public static class Random
	{
		/// <summary>
		/// A fixed seed makes every run repeat the same numbers, while Unity seeds randomly at
		/// start.
		/// </summary>
		static System.Random rng = new System.Random(12345);
		internal static void Reset() { rng = new System.Random(12345); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
