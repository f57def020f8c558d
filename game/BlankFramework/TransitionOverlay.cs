/*
 * Plays full-screen fade transitions between pages. Awake builds a child sprite that covers the
 * screen, and iTween animates its alpha through ValueUpdate. FadeIn fades the cover in and then
 * grows a spinner, while FadeOut shrinks the spinner and then fades the cover out and turns the
 * camera off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BlankFramework
{
	//this is the class responsible for playing the fade transitions that manage how one "page" transitions to another
	public class TransitionOverlay:MonoBehaviour
	{
		public Texture2D black;
		public Transform spinner;
		public float transitionDuration = 0.5f;
		public Color transitionColor = Color.white;
		/// <summary>
		/// While true, Update spins the spinner.
		/// </summary>
		public bool renderingTransition = false;
        /// <summary>
        /// The current alpha, so that each fade starts from wherever the last one stopped.
        /// </summary>
        protected float valueAmt = 0;
        protected SpriteRenderer background = null;
		public TransitionOverlay ()
		{
		}
		public void Awake(){
			
			// A 1×1 white sprite scaled to four times the screen size covers the whole view;
			// transitionColor supplies the tint and alpha.
			Sprite backgroundSprite = Sprite.Create(ImageUtil.GetColorTexture(Color.white), new Rect(0, 0, 1, 1), new Vector2(.5f, .5f));
			GameObject obj = new GameObject ();
			obj.name = "transition_bg";
			background = obj.AddComponent<SpriteRenderer>();
			background.sprite = backgroundSprite;
			obj.transform.parent = this.transform;
			obj.transform.localPosition = new Vector3(0, 0, 2f);
			obj.layer = this.gameObject.layer;
			//object is 1x1 in size so just scale it to anything larger than the screen size...overkill 4x at the moment.
			obj.transform.localScale = new Vector3(Screen.width * 4, Screen.height * 4, 0f);
            // Starts fully transparent.
            this.ValueUpdate(0);
		}
		public void Update(){
			if(renderingTransition){
				// The spinner turns 130 degrees per second, with a negative angle about its own
				// forward axis.
				spinner.Rotate(Vector3.forward, Time.deltaTime * -130, Space.Self);
			}
		}
		public IEnumerator FadeIn(){
			renderingTransition = true;
			this.camera.enabled = true;
			spinner.localScale = Vector3.one * 0.01f;
			// iTween calls ValueUpdate by name on every step, so that method must keep its name
			// and signature.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", valueAmt,
				"to", 1,
				"onupdate", "ValueUpdate",
				"time", transitionDuration));
			// The extra 0.2 seconds lets the tween settle before the spinner appears. With the
			// default 0.5 second duration, FadeIn takes 0.7 + 0.5 = 1.2 seconds.
			yield return new WaitForSeconds(transitionDuration + 0.2f);	
			iTween.ScaleTo(this.spinner.gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutBack, "time", 0.5f));
			yield return new WaitForSeconds(0.5f);	
			
		}
		protected void ValueUpdate(float amt){
			valueAmt = amt;
			transitionColor.a = amt;
			background.color = transitionColor;
		}
		public IEnumerator FadeOut(){
			this.camera.enabled = true;
			renderingTransition = true;
			iTween.ScaleTo(this.spinner.gameObject, iTween.Hash("scale", Vector3.zero, "easetype", iTween.EaseType.easeInBack, "time", 0.5f));
			yield return new WaitForSeconds(0.5f);	
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", this.valueAmt,
				"to", 0,
				"onupdate", "ValueUpdate",
				"time", transitionDuration));
			yield return new WaitForSeconds(transitionDuration + 0.2f);	
			this.renderingTransition = false;
			// The camera is turned off only after the cover reaches zero alpha.
			this.camera.enabled = false;
			
		}	
	}
}
