/*
 * Drives a main-menu screen that slides a menu container in and out with iTween, fades an overlay
 * and a home-screen text, and swaps the menu for one of three sub-panels. Start computes
 * off-screen world positions from the GUI camera and screen size, hides the container and panels,
 * and then reapplies the stored open state through MenuOpen. Update opens the menu by itself once,
 * after more than two real seconds. Button handlers are detached when ShowMenu starts or a
 * sub-panel opens, and are re-attached by disableSubPanel (the slide-in callback) or by
 * CloseSubPanel. A leaving-app popup holds an action that runs only when its confirm button is
 * released.
 */
using System;
using UnityEngine;
namespace BlankFramework
{
	public class MainMenuUIScreen : UIScreen
	{
		
		/// <summary>
		/// Backing state for MenuOpen; it defaults to false, so Start hides the menu unless this
		/// was set earlier.
		/// </summary>
		private bool menuOpen;
		/// <summary>
		/// Set in Awake and cleared after the automatic open or the first press of the menu button,
		/// so Update auto-opens at most once.
		/// </summary>
		public bool justStarted = false;
		
		
		public	GameObject HomeScreenText;
		public	GameObject MenuContainer;
		public	SpriteRenderer MenuOverlay;
		
		public	Button btn_NewCharacter;
		public	Button btn_ViewGallery;
		public	Button btn_Youtube;
		public	Button btn_Info;
		public	Button btn_Help;
		public	UIObject Ring;
		
		public	MainMenuPanel infoPanel;
		public	MainMenuPanel helpPanel;
		public	MainMenuPanel videoTransitionPanel;
		public	MainMenuPanel currentSubPanel;
		
		public 	LeavingAppPopup LeavingPopup;
		
		/// <summary>
		/// Slide targets, computed only in Start from the screen size at that moment.
		/// </summary>
		Vector3 menuShowPosition, menuHidePosition_up, menuHidePosition_down, menuHidePosition_left, menuHidePosition_right;
		
		private float startTime = 0;
		
		/// <summary>
		/// The setter runs ShowMenu or HideMenu even when the value is unchanged, so assigning the
		/// same value restarts the tweens.
		/// </summary>
		public bool MenuOpen
		{
			get
			{
				return menuOpen;
			}
			set
			{
				menuOpen = value;
				
				if(value)
				{	
					ShowMenu();
				}
				else
				{
					HideMenu();
				}
			}
		}
		
		public override void Awake ()
		{
			base.Awake ();
			justStarted = true;
			
		}
		
		public override void Start()
		{
			
			base.Start();
			
			// Each hide point lies far outside the viewport: on a 1000x800 screen, up is (500,
			// 3200), down (500, -1600), left (-2000, 400) and right (2000, 400) in pixels at depth
			// 1, converted to world space.
			menuHidePosition_up 	= guiCamera.ScreenToWorldPoint(new Vector3( (Screen.width*.5f), (Screen.height*4f), 1));
			menuHidePosition_down 	= guiCamera.ScreenToWorldPoint(new Vector3( (Screen.width*.5f), -(Screen.height*2f), 1));
			menuHidePosition_left 	= guiCamera.ScreenToWorldPoint(new Vector3( -(Screen.width*2f), (Screen.height*.5f), 1));
			menuHidePosition_right 	= guiCamera.ScreenToWorldPoint(new Vector3( (Screen.width*2f), (Screen.height*.5f), 1));
			// Keeps the container's authored y and z and centres it only horizontally.
			menuShowPosition		= new Vector3(0, MenuContainer.transform.localPosition.y, MenuContainer.transform.localPosition.z);
			
			MenuContainer.SetActive(false);
			MenuContainer.transform.localPosition = menuHidePosition_left;
			
			// Overlay alpha starts at 0 so the first ShowMenu fade runs from 0 to 1.
			MenuOverlay.gameObject.renderer.material.color = new Color (MenuOverlay.gameObject.renderer.material.color.r, MenuOverlay.gameObject.renderer.material.color.g, MenuOverlay.gameObject.renderer.material.color.b, 0f);
			
			// Each panel lays itself out while active and is then deactivated until openSubPanel
			// shows it.
			infoPanel.PositionAssets();
			infoPanel.gameObject.SetActive(false);
			
						
			helpPanel.PositionAssets();
			helpPanel.gameObject.SetActive(false);
						
			videoTransitionPanel.PositionAssets ();
			videoTransitionPanel.gameObject.SetActive(false);
			
			// Real time is unaffected by Time.timeScale, so the two-second auto-open still fires
			// if the game is paused.
			startTime = Time.realtimeSinceStartup;
			
			positionAssets ();
			
			// Passing the field back through the property runs the first ShowMenu or HideMenu.
			MenuOpen = menuOpen;
		}
		
		/// <summary>
		/// Pins the info button near the bottom-right corner and the overlay's bottom-left corner
		/// to the screen's bottom-left. Extents are half sizes, so a button 0.5 units half-wide has
		/// its centre 0.8 units in from the right edge and 0.3 past its own edge.
		/// </summary>
		private void positionAssets()
		{
			Debug.Log(MenuOverlay);
			Debug.Log(btn_Info);
			
			//position info button
			float buttonWidth = (btn_Info._SpriteRenderer.sprite.bounds.extents.x * btn_Info.transform.lossyScale.x);
			float buttonHeight = (btn_Info._SpriteRenderer.sprite.bounds.extents.y * btn_Info.transform.lossyScale.y);
			float padding = .3f;
			// set the padding
			Debug.Log("set the padding");
			Vector3 pos = guiCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 1));
			Vector3 btnPosition = new Vector3(pos.x - ( buttonWidth + padding), pos.y + ((buttonHeight + padding)), pos.z);
			
			btn_Info.transform.position = btnPosition;
			Debug.Log("set the padding");
			
			//position menu overlay
			Debug.Log("Sprite: "+MenuOverlay.sprite+" - "+MenuOverlay.gameObject);
			float width = (MenuOverlay.sprite.bounds.extents.x) * MenuOverlay.gameObject.transform.lossyScale.x;
			float height = (MenuOverlay.sprite.bounds.extents.y) * MenuOverlay.gameObject.transform.lossyScale.y;
			Debug.Log("what?");
			Vector3 overlayPos  = guiCamera.ScreenToWorldPoint(new Vector3(0, 0, 1));

			// Overlay depth is fixed at z = 3, whatever the camera depth used for the corner.
			btnPosition = new Vector3(overlayPos.x + width, overlayPos.y + height, 3);
			MenuOverlay.gameObject.transform.position = btnPosition;
			
		}
		
		/// <summary>
		/// Does nothing when no popup is assigned. ThingToDo is cleared before the new action is
		/// added, so confirm runs only this action, and the info panel stops taking mouse input
		/// while the popup is open.
		/// </summary>
		public void OpenLeavingPopup(System.Action action)
		{
			if(LeavingPopup)
			{
				LeavingPopup.OpenPanel();
				LeavingPopup.ThingToDo = null;
				
				LeavingPopup.ThingToDo += action;
				
				AddLeavingPopupHandlers();
				
				
				(infoPanel as InfoPanel).EnableMouseInteraction(false);
			}
		}
		
		public void CloseLeavingPopup()
		{
			if(LeavingPopup)
			{
				LeavingPopup.ClosePanel();
				LeavingPopup.ThingToDo = null;
				
				RemoveLeavingPopupHandlers();
				
				(infoPanel as InfoPanel).EnableMouseInteraction(true);
			}
		}
		
		/// <summary>
		/// Removing first leaves exactly one subscription per handler however often this runs.
		/// </summary>
		protected void AddLeavingPopupHandlers()
		{
			RemoveLeavingPopupHandlers();
			
			
			if(LeavingPopup.Confirm)
			{
				LeavingPopup.Confirm.OnMouseReleased += OnLeavingConfirm;
			}
			
			if(LeavingPopup.Cancel)
			{
				LeavingPopup.Cancel.OnMouseReleased += OnLeavingCancel;
			}
		}
		
		protected void RemoveLeavingPopupHandlers()
		{
			if(LeavingPopup.Confirm)
			{
				LeavingPopup.Confirm.OnMouseReleased -= OnLeavingConfirm;
			}
			
			if(LeavingPopup.Cancel)
			{
				LeavingPopup.Cancel.OnMouseReleased -= OnLeavingCancel;
			}
		}
		
		/// <summary>
		/// Handlers are detached before the action runs so a second release cannot run it twice;
		/// CloseLeavingPopup then clears ThingToDo and re-enables the info panel.
		/// </summary>
		protected void OnLeavingConfirm(InteractableFocusableObject obj)
		{
			Debug.Log("OnLeavingConfirm");
			RemoveLeavingPopupHandlers ();
			
			if(LeavingPopup.ThingToDo != null)
			{
				LeavingPopup.ThingToDo();
			}
			
			CloseLeavingPopup ();
		}
		
		protected void OnLeavingCancel(InteractableFocusableObject obj)
		{
			Debug.Log("OnLeavingCancel");
			RemoveLeavingPopupHandlers ();
			
			CloseLeavingPopup ();
		}
		
		/// <summary>
		/// While the menu is open this returns before base.Update, so the base update runs only
		/// while the menu is closed.
		/// </summary>
		public override void Update()
		{
			if(menuOpen) return;
			if ( ( (Time.realtimeSinceStartup - startTime) > 2) && justStarted == true)
			{
				MenuOpen = true;
				
				justStarted = false;
				
			}

			base.Update();
		}
		
		
		/// <summary>
		/// Listeners are detached here; the slide's oncomplete calls disableSubPanel by name on
		/// this object, which attaches them again. The 180-degree turn of the menu button marks the
		/// open state.
		/// </summary>
		public void ShowMenu()
		{
			hideHomeText();
			
			removeButtonListeners();
			
			MenuContainer.SetActive(true);
			
			stopTweens();
			iTween.MoveTo(MenuContainer,	iTween.Hash("position", menuShowPosition, "islocal", true, "time", 1, "oncomplete", "disableSubPanel", "onCompleteTarget", this.gameObject));
			iTween.FadeTo(MenuOverlay.gameObject,	1f,	0.5f);
			menuButton.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
		}
		
		public void HideMenu()
		{
			HideMenu(true);
		}
		
		/// <summary>
		/// Sub-panel handlers pass false so the overlay stays visible behind the panel. The slide's
		/// oncomplete deactivates the container once it is off screen.
		/// </summary>
		public void HideMenu(bool hideOverlay)
		{
			showHomeText();
			
			menuButton.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
			stopTweens();
			iTween.MoveTo(MenuContainer,	iTween.Hash("position", menuHidePosition_left, "islocal", true, "time", 1, "oncomplete", "disableMenu", "onCompleteTarget", this.gameObject));
			if(hideOverlay)
			{
				iTween.FadeTo(MenuOverlay.gameObject,	0f, 0.5f);
			}
		}
		
		/// <summary>
		/// Stopping current tweens keeps an older slide or fade from fighting the new one when the
		/// menu is toggled mid-animation.
		/// </summary>
		private void stopTweens()
		{
			iTween.Stop(MenuContainer);
			iTween.Stop(MenuOverlay.gameObject);
		}
		
		private void disableMenu()
		{
			MenuContainer.SetActive(false);
		}
		
		/// <summary>
		/// While a sub-panel is open, only the info panel closes from here; help and video panels
		/// ignore the press and close through their own OnCloseClicked. A manual press also cancels
		/// the pending auto-open.
		/// </summary>
		protected override void onMainMenuButtonReleased (InteractableFocusableObject obj)
		{
			if (currentSubPanel != null)
			{
				if (currentSubPanel == infoPanel)
					CloseSubPanel();
				return;
			}
			justStarted = false;
			

			if(menuOpen)
			{
				MenuOpen = false;
			}
			else
			{
				MenuOpen = true;
			}
		}
		
		/// <summary>
		/// Detaching first stops a second tap from pushing another state.
		/// </summary>
		private void NewCharacterMouseReleased(InteractableFocusableObject obj)
		{
			removeButtonListeners();
			
			blankEngineReference.PushState( new EditGameState("") );
			
		}
		
		private void ViewGalleryMouseReleased(InteractableFocusableObject obj)
		{
			removeButtonListeners();
			
			blankEngineReference.PushState( new GalleryGameState() );
		}
		
		/// <summary>
		/// Each sub-panel handler slides the menu out with the overlay kept, records the panel,
		/// hides the info button and opens the panel.
		/// </summary>
		private void WatchVideoMouseReleased(InteractableFocusableObject obj)
		{
			HideMenu(false);
			
			currentSubPanel = videoTransitionPanel;
			
			btn_Info.gameObject.SetActive(false);
			
			openSubPanel();
		}
		
		private void OnInfoReleased(InteractableFocusableObject obj)
		{
			HideMenu(false);
			
			currentSubPanel = infoPanel;
			
			btn_Info.gameObject.SetActive(false);
			
			openSubPanel();
			
			// Logs an analytics event with key/value pairs for the opened info panel.
			CyteraAnalytics.LogEventWithContext(
				new CyteraAnalytics.EventContext("ad_action",
				                           new string[] {
					"placement", "More_Cytera",
					"creative", "Main_Button",
					"type", "Impression"}
				)
															 );
		}
		
		private void OnHelpReleased(InteractableFocusableObject obj)
		{
			HideMenu(false);
			
			currentSubPanel = helpPanel;
			
			btn_Info.gameObject.SetActive(false);
			
			openSubPanel();
		}
		
		/// <summary>
		/// Requires currentSubPanel to be set. The panel starts at its type-specific hide point and
		/// slides to the menu's show position over one second. The menu button's sound is disabled
		/// for every panel but the info panel. CloseSubPanel is subscribed here and unsubscribed in
		/// disableSubPanel.
		/// </summary>
		private void openSubPanel()
		{
			currentSubPanel.screen = this;
			
			if(currentSubPanel == infoPanel)
			{
				(infoPanel as InfoPanel).BGText.SetActive(false);
				menuButton.DisableSoundEffect = false;
			}
			else
			{
				menuButton.DisableSoundEffect = true;
			}
			
			Vector3 subPanelHidePosition = getSubPanelHidePosition();
			
			currentSubPanel.gameObject.transform.position = subPanelHidePosition;
			currentSubPanel.gameObject.SetActive(true);
			
			
			iTween.Stop(currentSubPanel.gameObject);
			
			iTween.MoveTo(currentSubPanel.gameObject,	iTween.Hash( "position", menuShowPosition, "islocal", true, "time", 1f));
			
			currentSubPanel.OnCloseClicked += CloseSubPanel;
			
			removeButtonListeners();
		}
		
		/// <summary>
		/// The container is deactivated and then reactivated by ShowMenu, while the panel slides
		/// out over 0.5 s. ShowMenu's oncomplete later deactivates the panel and clears
		/// currentSubPanel. Listeners are re-added right after ShowMenu removed them, so the menu
		/// buttons respond during the slide-in.
		/// </summary>
		public void CloseSubPanel()
		{
			CloseLeavingPopup ();
			
			if(currentSubPanel == infoPanel)
			{
				(infoPanel as InfoPanel).BGText.SetActive(true);
			}
			
			menuButton.DisableSoundEffect = false;
			
			
			MenuContainer.SetActive(false);
			
			Vector3 subPanelHidePosition = getSubPanelHidePosition();
			
			iTween.Stop (currentSubPanel.gameObject);
			
			iTween.MoveTo(	currentSubPanel.gameObject,	iTween.Hash( "position", subPanelHidePosition, "time", 0.5f));
			
			ShowMenu ();
			
			addButtonListeners();
		}
		
		private void hideHomeText()
		{
			iTween.Stop(HomeScreenText);
			iTween.FadeTo(HomeScreenText, 0f, 0.25f);
		}
		
		private void showHomeText()
		{
			iTween.Stop(HomeScreenText);
			iTween.FadeTo(HomeScreenText, 1f, 0.25f);
		}
		
		/// <summary>
		/// Runs as ShowMenu's tween callback; it re-adds listeners every time, and only when a
		/// panel is recorded does it deactivate it, unhook CloseSubPanel and bring back the info
		/// button.
		/// </summary>
		private void disableSubPanel()
		{
			addButtonListeners();
			
			if(currentSubPanel != null)
			{
				currentSubPanel.gameObject.SetActive(false);
				
				currentSubPanel.OnCloseClicked -= CloseSubPanel;
				
				btn_Info.gameObject.SetActive(true);
				
				currentSubPanel = null;
			}
		}
		
		/// <summary>
		/// Removing first guarantees each handler is attached once even after repeated calls.
		/// </summary>
		private void addButtonListeners()
		{
			removeButtonListeners();
			
			btn_NewCharacter.OnMouseReleased += NewCharacterMouseReleased;
			btn_ViewGallery.OnMouseReleased += ViewGalleryMouseReleased;
			btn_Youtube.OnMouseReleased += WatchVideoMouseReleased;
			btn_Info.OnMouseReleased += OnInfoReleased;
			btn_Help.OnMouseReleased += OnHelpReleased;
		}
		
		private void removeButtonListeners()
		{
			btn_NewCharacter.OnMouseReleased -= NewCharacterMouseReleased;
			btn_ViewGallery.OnMouseReleased -= ViewGalleryMouseReleased;
			btn_Youtube.OnMouseReleased -= WatchVideoMouseReleased;
			btn_Help.OnMouseReleased -= OnHelpReleased;
			btn_Info.OnMouseReleased -= OnInfoReleased;
		}

		/// <summary>
		/// Compares exact runtime types, so a subclass of these panels falls through to the left
		/// position.
		/// </summary>
		Vector3 getSubPanelHidePosition()
		{
			if(currentSubPanel.GetType() == typeof(InfoPanel))
			{
				return menuHidePosition_right;
			}
			else if (currentSubPanel.GetType() == typeof(HelpPanel))
			{
				return menuHidePosition_down;
			}
			else if (currentSubPanel.GetType() == typeof(VideoTransitionPanel))
			{
				return menuHidePosition_up;
			}
			else
			{
				return menuHidePosition_left;
			}
		}
		
		public void ImageSaveSuccessful()
		{
		}
		
		
		/// <summary>
		/// Unhooks the open panel's close event and the button handlers so no callbacks reach this
		/// screen after disposal.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			
			infoPanel.Dispose();
			helpPanel.Dispose();
			
			if (currentSubPanel != null)
			{
				currentSubPanel.OnCloseClicked -= CloseSubPanel;
			}
			
			removeButtonListeners();
		}
	}
}
