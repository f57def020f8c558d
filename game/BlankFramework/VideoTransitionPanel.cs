/*
 * Main menu panel with two buttons that each open a video in the browser. When NetworkUtil reports
 * no internet connection, each button opens the connection popup instead. Otherwise it asks the
 * owning screen for a leaving popup that holds the deferred URL open. Close handling comes from
 * MainMenuPanel.
 */
using System;
using UnityEngine;

namespace BlankFramework
{
	//this is the controller code for our main VideoTransition panel
	public class VideoTransitionPanel:MainMenuPanel, IDisposable
	{
		public UIObject Poster;
		public UIObject Text;
		public Button TrailerButton;
		public Button BehindScenesButton;
		public MainMenuGameState GamestateRef;
		public InternetConnectionPopup internetConnectionPopup;
		public LeavingAppPopup LeavingPopup;
		#region Init
		protected override void Initialize ()
		{
			base.Initialize ();
			addButtonHandlers ();
		}
		public override void PositionAssets ()
		{
			Camera camera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent (typeof(Camera)) as Camera;
			float offsetX = CloseButton._SpriteRenderer.sprite.bounds.extents.x * CloseButton.transform.lossyScale.x;	
			float offsetY = CloseButton._SpriteRenderer.sprite.bounds.extents.y * CloseButton.transform.lossyScale.y;
			float padding = 0.3f;
			// The close button goes in the bottom-right corner, inset by half its world size plus
			// 0.3 padding.
			Vector3 lowerRight = camera.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 1f));
			
			Vector3 newPosition = new Vector3 (lowerRight.x - (offsetX + padding), lowerRight.y + (offsetY + padding), lowerRight.z);
			
			CloseButton.transform.position = newPosition; 
		}
		private void addButtonHandlers ()
		{
			// The handlers are removed first so that repeated calls leave exactly one subscription
			// on each button.
			removeButtonHandlers ();
			TrailerButton.OnMouseReleased += onTrailerButtonClicked;
			BehindScenesButton.OnMouseReleased += onBehindScenesButtonClicked;
		}
		private void removeButtonHandlers ()
		{
			TrailerButton.OnMouseReleased -= onTrailerButtonClicked;
			BehindScenesButton.OnMouseReleased -= onBehindScenesButtonClicked;
		}
		private void onTrailerButtonClicked (InteractableFocusableObject obj)
		{
			// Offline, only the connection popup opens and no URL action is queued.
			if (!NetworkUtil.IsConnectedToInternet) {
				internetConnectionPopup.OpenPanel ();
			} else {
                // The URL opens only when the leaving popup runs this action.
                screen.OpenLeavingPopup(()=> {
						Application.OpenURL ("http://www.youtube.com/watch?v=yJDXzszj-oU");
					});
			}
		}
		private void onBehindScenesButtonClicked (InteractableFocusableObject obj)
		{
			if (!NetworkUtil.IsConnectedToInternet) {
				internetConnectionPopup.OpenPanel ();
			} else {						
                screen.OpenLeavingPopup(()=> {
						Application.OpenURL("http://www.youtube.com/watch?v=29lCJjDvgkQ");		
					});
			}
		}
		protected override void HandleCloseButtonClick (InteractableFocusableObject obj)
		{	
			// Defers entirely to MainMenuPanel, which invokes OnCloseClicked if it is set.
			base.HandleCloseButtonClick (obj);
		}
		#endregion
		public override void Dispose ()
		{	
			// Both popups are closed on dispose so that neither stays open after the panel is
			// gone. The base call then unsubscribes the close button.
			removeButtonHandlers ();
			internetConnectionPopup.ClosePanel ();
			LeavingPopup.ClosePanel ();
			base.Dispose ();
		}
	}
}
