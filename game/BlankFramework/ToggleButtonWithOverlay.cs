/*
 * Toggle button with a child Overlay sprite that stays visible while it is toggled on and also
 * shows during a press, and is layered between the button's sprite and its Label.
 */
using UnityEngine;

namespace BlankFramework{
	public class ToggleButtonWithOverlay:ToggleButton{
		
		public GameObject Overlay;
		
		public override bool Toggled{
			get{
				return toggled;
			}
			set{
				// Any change to Toggled shows or hides the overlay to match.
				base.Toggled = value;
				Overlay.SetActive(value);
			}
		}
		
		protected override void Initialize ()
		{
			base.Initialize ();
			Overlay = GameObject.Find(name + "/Overlay");
			if(Overlay == null){
				Overlay = new GameObject();
				Overlay.name = "Overlay";
				Overlay.AddComponent<SpriteRenderer>();
				AddChild(Overlay);
			}
			// Found or created the same way as in ButtonWithOverlay, the overlay starts matching
			// the current toggle state.
			Overlay.SetActive(Toggled);
			
			
			//copy sorters
			int orderInLayer = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
			
			Overlay.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + 1;
			Label.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer + 2;
		}
		
		public override void OnOver(){
			DispatchOnMouseRollOver();
			if(!mouseDown){
				// A toggled button keeps its Active look while the pointer rolls over or off it.
				State = (Toggled)? ButtonState.Active : ButtonState.Over;
				Overlay.SetActive(Toggled);
			}
		}
		
		public override void OnExit(){
			DispatchOnMouseRollOut();
			if(!mouseDown){
				State = (Toggled)? ButtonState.Active : ButtonState.Normal;
				Overlay.SetActive(Toggled);
			}
		}
		
		public override void OnDown(){
			DispatchOnMousePressed();
			
			if(!Disabled){
				SetFocus();
			}
			
			mouseDown = true;
			
			State = (Toggled) ? ButtonState.Active : ButtonState.Over;
			// The overlay shows on every press, even on a button that is toggled off.
			Overlay.SetActive(true);
		}
		
		public override void OnUp(bool over){
			base.OnUp (over);
			// After the base release handling, the overlay is set to match the resulting toggle
			// state, which hides it again for a button that is off.
			Overlay.SetActive(Toggled);
		}
		
		public override void ForceSelection(){
			base.ForceSelection ();
			Overlay.SetActive(true);
		}
	}
}
