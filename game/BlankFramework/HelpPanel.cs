/*
 * A help panel that keeps the main menu panel's close behaviour and only places its close button
 * in the top-right corner of the GUI camera's view.
 */
using System;
using UnityEngine;
using BlankFramework;


namespace BlankFramework
{
	public class HelpPanel:MainMenuPanel, IDisposable
	{
		public HelpPanel ()
		{
		}
	
		#region Init
		protected override void Initialize ()
		{
			base.Initialize ();
		}
		public override void PositionAssets ()
		{
			Camera camera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent (typeof(Camera)) as Camera;
			// Half the sprite's size in world units: the local extents times the world scale, so
			// that the button can be inset by its own half size.
			float offsetX = CloseButton._SpriteRenderer.sprite.bounds.extents.x * CloseButton.transform.lossyScale.x;	
			float offsetY = CloseButton._SpriteRenderer.sprite.bounds.extents.y * CloseButton.transform.lossyScale.y;
			float padding = 0.3f;
			Debug.Log("btn_Info._SpriteRenderer.sprite.bounds.extents.x: " + this.CloseButton._SpriteRenderer.sprite.bounds.extents.x);
			Vector3 lowerRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1f));
			
			// The button's centre is moved in from the corner by half its size plus 0.3 padding.
			// With extents 0.5, scale 2 and a corner x of 5, the centre x is 5 − (1 + 0.3) = 3.7.
			Vector3 newPosition = new Vector3((lowerRight.x - (offsetX + padding)), (lowerRight.y - (offsetY + padding)), lowerRight.z);
			
			this.CloseButton.transform.position = newPosition; 
			(this.CloseButton.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 2;
		}
		#endregion
		
		public override void Dispose ()
		{
			base.Dispose ();	
		}
	}
}
