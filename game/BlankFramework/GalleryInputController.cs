/*
 * Extends the input controller to detect vertical drags outside the UI and exposes the drag
 * distance in dragY for the gallery.
 */
using UnityEngine;

namespace BlankFramework{
	public class GalleryInputController:InputController{
		
		public float dragY = 0;
		public bool dragging = false;
		private Vector3 startPos = Vector3.zero;
		
		public GalleryInputController(){
			
		}
		
		public override void OnUpdate(){
			// Drag state is cleared before the base update whenever there is no input.
			if(InputPositions.Count == 0){
				dragging = false;
			}
			
			base.OnUpdate ();
			
			if(InputPositions.Count > 0){
				// A press that starts on a GUI element is marked as UI input and never becomes a
				// drag; any other press records its start point for the threshold check.
				if ( InputStarted )
				{
					if ( GUIHit )
					{
						CurrentInputState = InputState.UI;
					}
					else
					{
						startPos = InputPositions[0];
						CurrentInputState = InputState.WORLD;
					}
				}
				
				if(CurrentInputState == InputState.WORLD && !dragging){
					// A drag starts only after the pointer has moved more than 4 units vertically
					// from where the press began, so taps do not scroll.
					if(Mathf.Abs(startPos.y - InputPositions[0].y) > 4){
						dragging = true;
					}
				}
				
				if(dragging){
					// dragY is LastMousePosition.y minus the current y, so moving downward makes
					// it positive.
					dragY = LastMousePosition.y - InputPositions[0].y;
				}
			}
			
		}
	}
}
