// Plain stand-in for Unity's engine: ParticleSystem, Projector, GUIText and AudioSource
// (no projection or audio; a sound played and a text shown are printed through EngineHost). A playing
// ParticleSystem gives off one particle a frame from its position, which falls under gravity (9.81 down)
// for startLifetime seconds; no shapes, speeds, colours or other modules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position; }

		public Color startColor = Color.white;
		public float startLifetime = 5f;
		bool m_Playing;
		readonly List<(Vector3 origin, float born)> m_Particles = new List<(Vector3, float)>();

		public bool isPlaying => m_Playing;
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Clear() { m_Particles.Clear(); }

		// One frame, called by EngineHost: the expired particles go, a playing system gives off one more.
		internal void Step()
		{
			m_Particles.RemoveAll(p => Time.time - p.born >= startLifetime);
			if (m_Playing) m_Particles.Add((transform.position, Time.time));
		}

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, m_Particles.Count);
			for (int i = 0; i < count; i++)
			{
				float age = Time.time - m_Particles[i].born;
				particles[i].position = m_Particles[i].origin + Vector3.down * (0.5f * 9.81f * age * age);
			}
			return count;
		}
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float orthographicSize = 10f, farClipPlane = 100f;
		public int ignoreLayers;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public Vector2 pixelOffset;
		// what the device would show: printed as "[text] ..."
		public string text { set { EngineHost.Print("[text] " + value); } }
	}

	public class AudioSource : Behaviour
	{
		public bool loop;

		public void Play() { EngineHost.Print("[sound] " + gameObject.name.Replace("(Clone)", "")); }
		public void Stop() { }
	}
}
