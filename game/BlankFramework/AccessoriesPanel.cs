/*
 * Builds the accessory drawer: one toggle group for each accessory anchor, and one toggle button
 * for each available accessory placed under its anchor's group, three to a row. Pressing a button
 * asks the current game state's character to attach that accessory, logs an analytics event, and
 * then re-syncs every button's toggled state against the anchor points in the scene. The same
 * re-sync runs at the end of Initialize and when the drawer switches to the accessory panel.
 * Button listeners are attached in Initialize and again in Activate, and removed in Dispose.
 */
using UnityEngine;
using System.Collections.Generic;

using BlankFramework;

namespace BlankFramework
{
	public class AccessoriesPanel : DrawerPanel
	{
		//--------------------------------------------------
		//  Public Variables
		//--------------------------------------------------
		
		//--------------------------------------------------
		//  Protected Variables
		//--------------------------------------------------
		
		//--------------------------------------------------
		//  Private Variables
		//--------------------------------------------------
		private Dictionary<AccessoryAnchorID, ToggleButtonGroup> accessoryToggleGroups;
		/// <summary>
		/// Filled in AvailableAccessories order; both layout and toggle syncing walk this list, not
		/// the per-anchor groups.
		/// </summary>
		private List<AccessoryToggleButton> accessoryButtons;
		/// <summary>
		/// Set when UpdateView sees the accessory panel selected, and cleared by any UpdateView
		/// call that does not take that branch.
		/// </summary>
		private bool activatedPanel = false;
		private Drawer drawerRef;
		protected BlankEngine engineRef;
		
		//--------------------------------------------------
		//  Constructor
		//--------------------------------------------------

		//--------------------------------------------------
		//  Get / Set
		//--------------------------------------------------
		
		//--------------------------------------------------
		//  Initialization
		//--------------------------------------------------
		protected override void Initialize()
		{
			base.Initialize();
			
			// The panel must sit directly under a Drawer, because the Drawer's Background bounds
			// place the groups, so this lookup has to come before createAccessoryToggleGroups.
			drawerRef = transform.parent.GetComponent(typeof(Drawer)) as Drawer;		
			engineRef = FindObjectOfType(typeof(BlankEngine)) as BlankEngine;
			
			if(engineRef == null)
			{
				Debug.LogWarning("Could not get engineRef");
			}
			
			// Groups must exist before buttons, because each button is parented to the group
			// looked up by its anchorID. Listeners, layout and the first sync all need the filled
			// button list.
			createAccessoryToggleGroups();
			createAccessoryButtons();		
			addButtonListeners();	
			positionAccessoryButtons();		
			ToggleButtonsThatShouldBeActive();
		}
		
		private void createAccessoryToggleGroups()
		{
			accessoryToggleGroups = new Dictionary<AccessoryAnchorID, ToggleButtonGroup>();
			
			// There is one group for every AccessoryAnchorID value, so the dictionary lookup in
			// createAccessoryButtons finds a key for every anchor.
			foreach(AccessoryAnchorID anchor in System.Enum.GetValues(typeof(AccessoryAnchorID)))
			{
				GameObject me = (GameObject)Instantiate(Resources.Load("UIPrefabs/Toggle Button Group", typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity);
		 		me.transform.parent = transform;
				// Every group gets the same position: x at -20% of the background's half-width, y
				// at 70% of its half-height (extents.y minus 30% of it), and z = 1.
				me.transform.position = new Vector3(-(drawerRef.Background.bounds.extents.x * 0.2f), drawerRef.Background.bounds.extents.y - (drawerRef.Background.bounds.extents.y * 0.3f), 1);
				
				me.name = anchor.ToString() + " Accessory Toggle Group";
				
				ToggleButtonGroup tbg = me.GetComponent(typeof(ToggleButtonGroup)) as ToggleButtonGroup;
				accessoryToggleGroups.Add(anchor, tbg);
				
				UIUtils.ClearToggleGroup(tbg);
			}		
		}
		
		private void createAccessoryButtons()
		{
			accessoryButtons = new List<AccessoryToggleButton>();
			foreach(AccessoryConfig acc in AccessoryConfig.AvailableAccessories)
			{
				GameObject me = (GameObject)Instantiate(Resources.Load("UIPrefabs/AccessoryToggleButton", typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity);
		 			
				me.transform.parent = accessoryToggleGroups[acc.anchorID].transform;
				
				AccessoryToggleButton atb = me.GetComponent(typeof(AccessoryToggleButton)) as AccessoryToggleButton;
				atb.Config = acc;
				atb.NormalState = acc.iconNormalState;
				atb.OverState = acc.iconOverState;
				atb.ActiveState = acc.iconActiveState;
				atb.DisabledState = acc.iconDisabledState;
				accessoryButtons.Add(atb);
				
				me.name = acc.ID + " Toggle Button";			
			}
		}
		
		private void positionAccessoryButtons()
		{
			int numCols = 3;
			int groupCounter = 0;
			int colCounter = -1;
			float padding = 0.1f;
			
			
			for(int i=0; i<accessoryButtons.Count; i++)
			{
				// groupCounter is also bumped at i = 0, so the first row is row 1, and colCounter
				// yields columns -1, 0, 1.
				if(i % numCols == 0)
				{
					groupCounter++;
					colCounter = -1;
				}
				
				float xOffset = accessoryButtons[i]._SpriteRenderer.sprite.bounds.extents.x;
				float yOffset = accessoryButtons[i]._SpriteRenderer.sprite.bounds.extents.y;
				
				float halfWidth = accessoryButtons[i]._SpriteRenderer.sprite.bounds.size.x * accessoryButtons[i].transform.localScale.x;			
				float halfHeight = accessoryButtons[i]._SpriteRenderer.sprite.bounds.size.y * accessoryButtons[i].transform.localScale.y;
				
				// Example: a 1 x 1 sprite at scale 1 (extents 0.5) lands at x = -0.6, 0.5, 1.6
				// and, in row 1, at y = 0.5 - 2.1 = -1.6. The index runs over the whole list,
				// while each position is local to that button's own group.
				accessoryButtons[i].transform.localPosition = new Vector3(xOffset + ((halfWidth + padding) * colCounter), yOffset - ((halfHeight*2 + padding) * groupCounter),0);
				colCounter++;			
			}
		}	
		
		//--------------------------------------------------
		//  Events
		//--------------------------------------------------
		public void ToggleButtonsThatShouldBeActive()
		{
			AccessoryAnchorPoint[] accessoryPoints = FindObjectsOfType(typeof(AccessoryAnchorPoint)) as AccessoryAnchorPoint[];
			
			bool setToggled = false;
			
			foreach(AccessoryToggleButton atb in accessoryButtons) 
			{
				setToggled = false;
				atb.Disabled = true;
				// A button ends up toggled when some anchor point with its anchorID currently
				// holds its config, and setToggled skips the rest once that is found. With no
				// anchor point of that ID, Toggled is left as it was.
				foreach(AccessoryAnchorPoint ap in accessoryPoints) 
				{
					if(setToggled)
					{
						continue;
					}
					
					if(ap.ID == atb.Config.anchorID)
					{
						atb.Toggled = (atb.Config == ap.CurrentAccessoryConfig);
						setToggled = atb.Toggled;
					}
				}
				
				atb.Disabled = false;
			}	
		}
		
		//--------------------------------------------------
		//  Methods
		//--------------------------------------------------
		protected override void UpdateView()
		{
			base.UpdateView();	
			
			// The buttons are re-synced when this call finds the accessory panel selected and the
			// flag clear.
			if(drawerRef.SelectedIndex == (int)EditPanelType.ACCESSORY && !activatedPanel)
			{
				activatedPanel = true;
				ToggleButtonsThatShouldBeActive();
			}
			else
			{
				activatedPanel = false;
			}
			
		}	
		
		public override void Activate()
		{
			base.Activate();
			addButtonListeners();
		}

		public override void Dispose ()
		{
			removeButtonListeners();
			base.Dispose();
		}		
		
		private void addButtonListeners()
		{
			// Removing first keeps a handler from being subscribed twice when Activate runs after
			// Initialize has already added listeners.
			removeButtonListeners();

			if(accessoryButtons != null)
			{
				foreach (AccessoryToggleButton atb in accessoryButtons)
				{ 
					atb.OnChanged += onToggleButtonChange;
				}			
			}
		}
		
		private void removeButtonListeners()
		{
			if(accessoryButtons != null)
			{
				foreach (AccessoryToggleButton atb in accessoryButtons)
				{ 
					atb.OnChanged -= onToggleButtonChange;
				}
			}
		}
		
		private void onToggleButtonChange(ToggleButton t)
		{
			if(engineRef == null)
			{
				Debug.LogError("No engineRef, so could not grab Character");
				return;
			}
			
			AccessoryToggleButton atb = t as AccessoryToggleButton;	
		    Debug.Log("ToggleButtonChange :: " + atb);
			AccessoryAnchorPoint ap = engineRef.CurrentGameState.GetCharacter().AttachAccessory(atb.Config);
			// The event is logged only when the anchor point returned by AttachAccessory holds an
			// accessory afterwards.
			if (ap.CurrentAccessoryConfig != null) 
			{
				CyteraAnalytics.LogGameAction(new CyteraAnalytics.EventContext("game_action",
					"context", "accessory",
					"action", "applied",
					"type", ap.CurrentAccessoryConfig.ID));
			}
			// The re-sync lets every button, including others on the same anchor, show what the
			// character now wears.
			ToggleButtonsThatShouldBeActive();
		}
	}
}
