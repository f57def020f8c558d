/*
 * Drawer panel where the player picks a male or female body for the current state's character. If
 * a character is already loaded and confirmPopup is set, the choice waits on the popup. The chosen
 * body is remembered, the popup's Confirm and Cancel handlers are attached, and both body buttons'
 * colliders are off until either answer detaches the handlers and turns the colliders back on.
 * Loading gives the character a fresh file name, loads the body and opens the parent Drawer at the
 * accessory panel. Button handlers are attached in Initialize and Activate and removed in Dispose.
 */
using UnityEngine;

using BlankFramework;

namespace BlankFramework
{
	public class CreateChracterPanel : DrawerPanel 
	{
		//--------------------------------------------------
		//  Public Variables
		//--------------------------------------------------
		public Button MaleButton;
		public Button FemaleButton;
		public DeleteConfirmPopup confirmPopup;
		
		//--------------------------------------------------
		//  Protected Variables
		//--------------------------------------------------
		protected BlankEngine engineRef;
		
		//--------------------------------------------------
		//  Private Variables
		//--------------------------------------------------
		private string loadingString;
		
		//--------------------------------------------------
		//  Initialization
		//--------------------------------------------------
		protected override void Initialize()
		{
			base.Initialize();
			
			engineRef = FindObjectOfType(typeof(BlankEngine)) as BlankEngine;
			
			if(engineRef == null)
			{
				Debug.LogWarning("Could not get engineRef");
			}
			
			AddHandlers();
		}
		
		private void AddHandlers()
		{
			// Removing first keeps Initialize followed by Activate from subscribing each handler
			// twice, since removing a handler that is not attached does nothing.
			RemoveHandlers();
			
			MaleButton.OnMouseReleased 	+= onMaleSelection;
			FemaleButton.OnMouseReleased += onFemaleSelection;
		}
		
		private void RemoveHandlers()
		{
			MaleButton.OnMouseReleased 	-= onMaleSelection;
			FemaleButton.OnMouseReleased -= onFemaleSelection;		
		}
		
		private void onMaleSelection(InteractableFocusableObject obj)
		{
			if(characterLoaded() && confirmPopup != null)
			{
				//show popup, then load character if confirm happens
				loadingString = "Male";
				confirmPopup.OpenPanel();
				confirmPopup.Confirm.OnMouseReleased += onConfirm;
				confirmPopup.Cancel.OnMouseReleased += onCancel;
				
				// With the colliders off, UIManager finds neither body button, so a second press
				// cannot attach the popup handlers again while the popup is open.
				MaleButton.gameObject.collider2D.enabled = false;
				FemaleButton.gameObject.collider2D.enabled = false;
			}
			else
			{
				//load right away
				LoadCharacter("Male");
			}
		}
		
		private void onFemaleSelection(InteractableFocusableObject obj)
		{
			if(characterLoaded() && confirmPopup != null)
			{
				//show popup, then load character if confirm happens
				loadingString = "Female";
				confirmPopup.OpenPanel();
				confirmPopup.Confirm.OnMouseReleased += onConfirm;
				confirmPopup.Cancel.OnMouseReleased += onCancel;
				
				MaleButton.gameObject.collider2D.enabled = false;
				FemaleButton.gameObject.collider2D.enabled = false;
			}
			else
			{
				//load right away
				LoadCharacter("Female");
			}		
		}
		
		private bool characterLoaded()
		{	
			if(engineRef != null)
			{
				// Any prefabId other than empty counts as a loaded body; EditGameState.Setup
				// clears it when a new character begins.
				return (engineRef.CurrentGameState.GetCharacter().prefabId != "") ? true : false;
			}
			else
			{
				Debug.LogError("No engineRef, so could not determine if character loaded");
				return false;
			}
		}
		
		private void LoadCharacter(string character)
		{
			if(engineRef == null)
			{
				Debug.LogError("No engine reference, so could not load character");
				return;
			}
			
			// Each body choice starts a new name for the character. EditGameState saves a new
			// character under it, and its OnExit keeps an unsaved one there with SaveAsTemp.
			EditGameState.CharacterFile = "Character_"+Random.Range(0,10000000)+"_"+System.DateTime.Now.Ticks+".data";
			
			Character baseChar = engineRef.CurrentGameState.GetCharacter();
			if(baseChar != null)
			{
				baseChar.LoadCharacter(character);
				// Only after a successful load does the drawer move on to accessories.
				updateDrawerSelection();
			}
			else
			{
				Debug.LogError("Could not grab character reference, so could not load character");
			}
		}
		//-----------------------
		//  CONFIRM POPUP
		//-----------------------
		private void onConfirm(InteractableFocusableObject obj)
		{
			Debug.Log("confirmed");
			// Both handlers come off before the popup closes, so its next opening does not fire
			// this choice again.
			confirmPopup.Confirm.OnMouseReleased -= onConfirm;
			confirmPopup.Cancel.OnMouseReleased -= onCancel;
			confirmPopup.ClosePanel();
			
			MaleButton.gameObject.collider2D.enabled = true;
			FemaleButton.gameObject.collider2D.enabled = true;
			
			LoadCharacter(loadingString);
		}
		
		private void onCancel(InteractableFocusableObject obj)
		{
			// Cancelling undoes only the popup state; the loaded character and loadingString stay
			// as they were.
			confirmPopup.Confirm.OnMouseReleased -= onConfirm;
			confirmPopup.Cancel.OnMouseReleased -= onCancel;
			confirmPopup.ClosePanel();
			
			MaleButton.gameObject.collider2D.enabled = true;
			FemaleButton.gameObject.collider2D.enabled = true;
		}
		
		//--------------------------------------------------
		//  Methods
		//--------------------------------------------------	
		private void updateDrawerSelection()
		{
			// The Drawer must be on this panel's direct parent; OpenTo takes the panel index as
			// EditPanelType.ACCESSORY.
			Drawer d = transform.parent.GetComponent(typeof(Drawer)) as Drawer;
			
			if(d != null)
			{
				d.OpenTo((int)EditPanelType.ACCESSORY);
			}
			else
			{
				Debug.LogWarning("Cannot find Reference to Drawer");
			}
		}
		
		//--------------------------------------------------
		//  Cleanup
		//--------------------------------------------------
		public override void Activate ()
		{
			base.Activate ();
			AddHandlers();
		}
		
		public override void Dispose ()
		{
			RemoveHandlers();
			base.Dispose ();
		}
	}
}
