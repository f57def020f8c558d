/*
 * A part of a model that paint and decals go onto. It owns paintableTexture (512x512, made at
 * Awake when not given), which its renderer shows; the model's own base texture is copied in first.
 * colliders are the part's colliders (its own and its children's when none are given), which
 * PaintController matches against ray hits. Paintable marks it as the current paint target by
 * moving it, and its colliders, to the "Character" layer; otherwise they are on
 * "UnselectedCharacter". LoadTexture copies a saved texture into paintableTexture.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BlankFramework {
	public class PaintableObject : MonoBehaviour {
		public RenderTexture paintableTexture;
		public List<Collider> colliders = new List<Collider>();

		protected bool paintable = false;

		public bool Paintable {
			get { return paintable; }
			set {
				paintable = value;
				int layer = LayerMask.NameToLayer(value ? "Character" : "UnselectedCharacter");
				gameObject.layer = layer;
				foreach (Collider c in colliders) {
					if (c != null)
						c.gameObject.layer = layer;
				}
			}
		}

		public void Awake() {
			if (paintableTexture == null) {
				paintableTexture = new RenderTexture(512, 512, 16);
				if (renderer != null && renderer.material.mainTexture != null)
					Graphics.Blit(renderer.material.mainTexture, paintableTexture);
			}
			if (renderer != null)
				renderer.material.mainTexture = paintableTexture;

			if (colliders == null || colliders.Count == 0)
				colliders = new List<Collider>(GetComponentsInChildren<Collider>());

			Paintable = paintable;
		}

		public void LoadTexture(Texture2D texture) {
			Graphics.Blit(texture, paintableTexture);
		}
	}
}
