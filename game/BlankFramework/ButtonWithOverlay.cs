/*
 * Extends Button with a child Overlay sprite that is shown while the pointer hovers over or
 * presses the button and hidden otherwise, and layers it between the button's own sprite and its
 * Label.
 */
using UnityEngine;

namespace BlankFramework{
	public class ButtonWithOverlay:Button{
		
		public GameObject Overlay;
		
		public ButtonWithOverlay()
					: base()
		{
		}
		
		protected override void Initialize ()
		{
			base.Initialize ();
			
			// Looks up a child named Overlay by path; if there is none, an empty sprite child is
			// created so that the later SetActive and sorting calls have a target.
			Overlay = GameObject.Find(name + "/Overlay");
			if(Overlay == null){
				Overlay = new GameObject();
				Overlay.name = "Overlay";
				Overlay.AddComponent<SpriteRenderer>();
				AddChild(Overlay);
			}
			Overlay.SetActive(false);
			
			// The overlay sorts one above the button's sprite and the Label two above, so the text
			// stays on top; a button at order 5 gives overlay 6 and label 7.
			int orderInLayer = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			Overlay.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + 1;
			Label.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + 2;
		}
		
		public override void OnOver()
		{
			DispatchOnMouseRollOver();
			// While the button is pressed, rolling over or off it leaves State and the overlay as
			// they are, so the pressed look persists until release.
			if (!mouseDown)
			{
				State = ButtonState.Over;
				Overlay.SetActive(true);
			}
		}
		
		public override void OnExit()
		{
			DispatchOnMouseRollOut();
			if (!mouseDown)
			{
				State = ButtonState.Normal;
				Overlay.SetActive(false);
			}
		}
		
		public override void OnDown()
		{	
			DispatchOnMousePressed();
			
			if (!Disabled)
			{
				SetFocus();
			}
			
			mouseDown = true;
			State = ButtonState.Active;
			Overlay.SetActive(true);
		}
		
		public override void OnUp (bool over)
		{
			// A release that is neither over the button nor ends a press that began on it is
			// ignored, and no events are dispatched.
			if (!over && !mouseDown)
			{
				return;
			}
			
			DispatchOnMouseReleased();
			
			if (over)
			{
				DispatchOnMouseReleasedOver();
			}
			else
			{
				DispatchOnMouseReleasedOut();
			}
			
			if (!Disabled)
			{
				RemoveFocus();
			}
			
			mouseDown = false;
			
			if (over)
			{
				State = ButtonState.Over;
				Overlay.SetActive(true);
			}
			else
			{
				State = ButtonState.Normal;
				Overlay.SetActive(false);
			}
		}

	}
}
