// Plain stand-in for Unity's engine: ParticleSystem, Projector, GUIText, AudioSource and AudioClip
// (no particles, projection or audio; a sound played and a text shown are printed through EngineHost).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle { public Vector3 position; }

		public Color startColor = Color.white;
		public float startLifetime = 5f;
		bool m_Playing;

		public bool isPlaying => m_Playing;
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Clear() { }
		public int GetParticles(Particle[] particles) => 0;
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
		string m_Text = "";
		public Vector2 pixelOffset;
		// what the device would show: printed as "[text] ..."
		public string text { get => m_Text; set { m_Text = value; EngineHost.Print("[text] " + value); } }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool m_Playing;

		public bool isPlaying => m_Playing;
		public void Play() { m_Playing = true; EngineHost.Print("[sound] " + gameObject.name.Replace("(Clone)", "")); }
		public void Stop() { m_Playing = false; }
	}
}
