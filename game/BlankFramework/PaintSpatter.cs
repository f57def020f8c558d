/*
 * Leaves fading paint spatter sprites on the ground wherever this object's particles pass below y
 * 0, keeping at most maxSprites of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BlankFramework
{

	public class PaintSpatter : MonoBehaviour
	{		
		/// <summary>
		/// Field for the prefabs to use for the paint spatter sprites
		/// </summary>
		public SpriteRenderer[] spatterPrefab;

		/// <summary>
		/// Field for the maximum number of sprites that can be active in the paint splatter
		/// </summary>
		public int maxSprites = 45;

		/// <summary>
		/// the order for the splatters
		/// </summary>
		protected int order = 0;

		/// <summary>
		/// Queue of active sprite renderers
		/// </summary>
		public Queue<SpriteRenderer> sprites = new Queue<SpriteRenderer>();

		private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[50];

		private float lastSpatter = 0f;
		public void AddSpatter(Vector3 pos, Color c)
		{
			var alpha = 0.75f ;
			var spatter = Instantiate(spatterPrefab[Random.Range(0, spatterPrefab.Length)],
															pos, 
															Quaternion.Euler(90f, Random.Range(0, 360), 0f)) as SpriteRenderer;

			spatter.color = new Color(c.r*0.5f, c.g*0.5f, c.b*0.5f, alpha);
			// Scale is randomised uniformly between half and full of the prefab's x scale.
			spatter.transform.localScale = Vector3.one * Random.Range(0.5f, 1f) * spatter.transform.localScale.x;

			// Each new spatter fades every older one by 0.75/maxSprites in alpha, about 0.0167
			// with 45. The oldest therefore reaches 0 after 45 later spatters, which is exactly
			// when the queue overflows and it is removed.
			foreach (var s in sprites)
			{
				var col = s.color;
				col.a = col.a - alpha / maxSprites;
				s.color = col;
			}

			sprites.Enqueue(spatter);
			if (sprites.Count > maxSprites)
			{
				Destroy(sprites.Dequeue().gameObject);
			}
		}

		void Update()
		{

			if (particleSystem.isPlaying)
			{
				// GetParticles fills at most the 50-slot buffer, so any further particles are not
				// checked.
				var count = particleSystem.GetParticles(particles);

				for(int i = 0; i < count; i++)
				{
					// This allows at most one spatter per startLifetime seconds. Example: with a
					// lifetime of 2 and a spatter at 10 s, the next one is allowed only after 12
					// s.
					if (particles[i].position.y < 0 &&
						Time.time - particleSystem.startLifetime > lastSpatter)
					{
						lastSpatter = Time.time;
						var pos = particles[i].position;
						pos.y = 0f;
						AddSpatter(pos, particleSystem.startColor);
					}
				}


			}
		}

	}
}
