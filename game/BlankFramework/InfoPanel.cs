/*
 * A main menu panel of site and support buttons. Each button asks the owning screen to show a
 * leaving popup and passes it the action to run, which opens a web page or sends a referral
 * message. EnableMouseInteraction turns the buttons and their handlers on or off together.
 */
using System;
using UnityEngine;
namespace BlankFramework
{
	//this is the controller code for our main InfoPanel panel
	public class InfoPanel:MainMenuPanel, IDisposable
	{
		public Button cyteraSite_btn;
		public Button support_btn;
		public Button tos_btn;
		public Button privacy_btn;
		public Button more_btn;
		public GameObject BGText;
		#region Init
		protected override void Initialize ()
		{
			base.Initialize ();
			// Handlers are subscribed directly here; AddListeners later removes one copy first, so
			// each button still ends up with a single handler.
			cyteraSite_btn.OnMouseReleased += OnCyteraSiteClicked;
			support_btn.OnMouseReleased += OnSupportClicked;
			tos_btn.OnMouseReleased += OnToSClicked;
			privacy_btn.OnMouseReleased += OnPrivacyClicked;
			more_btn.OnMouseReleased += OnMoreClicked;
		}
		public override void PositionAssets ()
		{
			Camera camera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent (typeof(Camera)) as Camera;
			float offsetX = CloseButton._SpriteRenderer.sprite.bounds.extents.x * CloseButton.transform.lossyScale.x;	
			float offsetY = CloseButton._SpriteRenderer.sprite.bounds.extents.y * CloseButton.transform.lossyScale.y;
			float padding = 0.3f;
			// Screen y 0 is the bottom edge, so the button is moved up from it and left from the
			// right edge by half its size plus padding.
			Vector3 lowerRight = camera.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 1f));
			
			Vector3 newPosition = new Vector3 (lowerRight.x - (offsetX + padding), lowerRight.y + (offsetY + padding), lowerRight.z);
			
			CloseButton.transform.position = newPosition; 
		}
		private void OnCyteraSiteClicked (InteractableFocusableObject obj)
		{
			// The URL opens only through the popup's deferred action, and only if the popup runs
			// it.
			screen.OpenLeavingPopup (()=> Application.OpenURL ("http://www.studio.example"));
		}
		private void OnSupportClicked (InteractableFocusableObject obj)
		{
			screen.OpenLeavingPopup (()=> Application.OpenURL ("http://help.studio.example"));		
		}
		private void OnToSClicked (InteractableFocusableObject obj)
		{
			screen.OpenLeavingPopup (()=> Application.OpenURL ("http://termsofuse.studio.example"));
		}
		private void OnPrivacyClicked (InteractableFocusableObject obj)
		{
			screen.OpenLeavingPopup (()=> Application.OpenURL ("http://privacycenter.studio.example/"));
		}
		private void OnMoreClicked (InteractableFocusableObject obj)
		{
			// The referral is a SendMessage to whatever object carries the "Analytics" tag, and it
			// fails if no such object exists.
			screen.OpenLeavingPopup (()=> GameObject.FindGameObjectWithTag("Analytics").SendMessage ("OpenReferral"));
		}
		#endregion
		public void EnableMouseInteraction (bool enable)
		{
			if (enable) {
				AddListeners ();
				cyteraSite_btn.Disabled = false;
				support_btn.Disabled = false;
				tos_btn.Disabled = false;
				privacy_btn.Disabled = false;
				more_btn.Disabled = false;
			} else {
				RemoveListeners ();
				cyteraSite_btn.Disabled = true;
				support_btn.Disabled = true;
				tos_btn.Disabled = true;
				privacy_btn.Disabled = true;
				more_btn.Disabled = true;
			}
		}

		protected void RemoveListeners ()
		{
			cyteraSite_btn.OnMouseReleased -= OnCyteraSiteClicked;
			support_btn.OnMouseReleased -= OnSupportClicked;
			tos_btn.OnMouseReleased -= OnToSClicked;
			privacy_btn.OnMouseReleased -= OnPrivacyClicked;
			more_btn.OnMouseReleased -= OnMoreClicked;
		}
		protected void AddListeners ()
		{
			// Removing first makes repeated enable calls safe: removing a delegate that was never
			// added does nothing, so each button keeps exactly one handler.
			RemoveListeners ();
			cyteraSite_btn.OnMouseReleased += OnCyteraSiteClicked;
			support_btn.OnMouseReleased += OnSupportClicked;
			tos_btn.OnMouseReleased += OnToSClicked;
			privacy_btn.OnMouseReleased += OnPrivacyClicked;
			more_btn.OnMouseReleased += OnMoreClicked;
		}
		public override void Dispose ()
		{
			// The base class unsubscribes the close button, and the five link buttons are
			// unsubscribed here.
			base.Dispose ();
			RemoveListeners ();
		}
	}
}
