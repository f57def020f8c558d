/*
 * Persistent singleton that loads one AudioSource prefab per Sound value and plays, loops or stops
 * it by enum.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework {
	public enum Sound
	{
		Blank,
		Bow,
		BringToLife,
		ChooseMold,
		Accessories,
		Paint,
		Decals,
		Checkmark,
		Sun,
		Click
	}

	public class SoundManager : MonoBehaviour
	{
		public static SoundManager Instance { get; private set; }

		public List<AudioSource> Sounds { get; private set; }
		private Dictionary<Sound, int> IndexMap;

		public void Awake()
		{
			// A later copy destroys itself, so the first instance stays the only one across scene
			// loads.
			if (Instance) {
				DestroyImmediate(gameObject);
				return;
			}

			Instance = this;
			DontDestroyOnLoad(gameObject);

			Initialize();
		}

		private void Initialize()
		{
			Sounds = new List<AudioSource>();
			IndexMap = new Dictionary<Sound, int>();

			// Sources are indexed in call order: Blank is 0, Bow is 1, and so on up to Click at 9.
			CreateAudioSource(Sound.Blank, "Blank");
			CreateAudioSource(Sound.Bow, "Bow");
			CreateAudioSource(Sound.BringToLife, "BringToLife");
			CreateAudioSource(Sound.ChooseMold, "Beep1");
			CreateAudioSource(Sound.Accessories, "Beep2");
			CreateAudioSource(Sound.Paint, "Beep3");
			CreateAudioSource(Sound.Decals, "Beep4");
			CreateAudioSource(Sound.Checkmark, "Beep5");
			CreateAudioSource(Sound.Sun, "Ding");
			CreateAudioSource(Sound.Click, "Click");
		}  

		private void CreateAudioSource(Sound sound, string prefab)
		{
			// Each sound is a prefab under Resources/Sounds, kept alive across scenes like the
			// manager.
			GameObject obj = Instantiate(Resources.Load("Sounds/" + prefab), Vector3.zero, Quaternion.identity) as GameObject;
			DontDestroyOnLoad(obj);

			int i = Sounds.Count;
			Sounds.Add(obj.GetComponent<AudioSource>());
			// Add throws if the same Sound is registered twice.
			IndexMap.Add(sound, i);
		}

		public AudioSource GetSound(Sound sound)
		{
			if (!IndexMap.ContainsKey(sound)) {
				Debug.LogError("That sound is not in the SoundManager :: " + sound);
				return null;
			}

			int i = IndexMap[sound];
			// Returns null, with a logged error, when the index is out of range or the source has
			// been destroyed.
			if (i >= Sounds.Count || Sounds[i] == null) {
				Debug.LogError("Could not retrieve sound " + sound);
				return null;
			}

			return Sounds[i];
		}

		public void PlaySound(Sound sound)
		{
			AudioSource source = GetSound(sound);
			if (source != null)
			{
				// Looping is reset because LoopSound may have turned it on for this source.
				source.loop = false;
				source.Play();
			}
			else
			{
				Debug.LogError("Could not play sound " + sound);
			}
		}

		public void LoopSound(Sound sound)
		{
			AudioSource source = GetSound(sound);
			if(source != null)
			{
				source.loop = true;
				source.Play();
			}
			else
			{
				Debug.LogError("Could not loop sound " + sound);
			}
		}

		public void StopSound(Sound sound)
		{
			AudioSource source = GetSound(sound);
			if (source != null)
			{
				source.Stop();
			}
			else
			{
				Debug.LogError("Could not stop sound " + sound);
			}
		}
	}
}
