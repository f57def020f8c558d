// Plain stand-in for Unity's engine: LayerMask, the project's tags/layers settings (TagManager.txt beside the
// game assembly: `layer <number> <name>`, `tag <name>`) and the script attributes the game's files use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
		public static int NameToLayer(string layerName)
		{
			foreach (var kv in TagManager.Layers) if (kv.Value == layerName) return kv.Key;
			return -1;
		}
	}

	static class TagManager
	{
		static Dictionary<int, string> layers;
		static HashSet<string> tags;

		internal static Dictionary<int, string> Layers { get { Load(); return layers; } }
		internal static bool IsTag(string tag) { Load(); return tags.Contains(tag); }

		/// <summary>
		/// Only names listed in the file count. Built-in names such as the layer "Default" or the
		/// tag "Player" are undefined here unless listed, unlike Unity, which always defines them.
		/// </summary>
		static void Load()
		{
			if (layers != null) return;
			layers = new Dictionary<int, string>();
			tags = new HashSet<string>();
			var file = Path.Combine(AppContext.BaseDirectory, "TagManager.txt");
			if (!File.Exists(file)) return;
			foreach (var raw in File.ReadAllLines(file))
			{
				var line = raw.Trim();
				if (line.StartsWith("layer "))
				{
					var parts = line.Split(' ', 3);
					layers[int.Parse(parts[1])] = parts[2].Trim();
				}
				else if (line.StartsWith("tag ")) tags.Add(line.Substring(4).Trim());
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
