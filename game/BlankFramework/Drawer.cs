/*
 * Slides a panel of tabbed DrawerPanels in from the right edge of the GUI camera's view and shows
 * only the panel that matches the selected tab. Initialize finds or creates the Tabs group, works
 * out one closed and two open positions from the camera viewport, and subscribes
 * HandleOnTabChanged to tab changes. That handler activates the matching panel and then opens or
 * closes the drawer. During an open, the tween calls UpdatePanelPosition to realign the active
 * panel. Update eases the main camera's vanishing offset toward the current target and enables
 * tabs according to whether the current character has a prefab.
 */
using System;
using UnityEngine;
using System.Collections;

namespace BlankFramework{
	public class Drawer:Panel{
		
		public DrawerPanel[] Panels;

		public ToggleButtonGroup Tabs;
		public ToggleButton CreateCharacterTabFromGroup;
		
		public Vector3 FullExpandedPosition;
		public Vector3 ExpandedPosition;

		protected Vector3 DefaultPosition;

		protected bool toggled;

		protected BlankEngine engineRef;
		protected OffsetVanishing offsetRef;
		protected Character characterRef;
		protected Camera guiCamRef;

		protected bool disabled = false;
		public bool Disabled{
			get{
				return disabled;
			}
			set{
				disabled = value;
			}
		}

		protected bool transitioning = false;
		protected float vanishingPoint;
		
		[SerializeField]
		protected int _selectedIndex;
		/// <summary>
		/// Without Tabs this always yields -1. With three tab buttons, a Tabs.SelectedIndex of 5
		/// yields 2, and any value below -1 yields -1.
		/// </summary>
		public int SelectedIndex{
			get{
				// this accounts for out of bounds values if a panel group does not exist
				return Math.Min(
						Math.Max(
							Tabs != null ? Tabs.SelectedIndex : _selectedIndex
						, 
						-1), 
						Tabs != null ? (Tabs.ToggleButtons != null ? Tabs.ToggleButtons.Length - 1 : -1) : -1
				);
			}
			set{
				// With three tabs, a value of 7 is clamped to 2 and -4 to 0, and forcing selection
				// of that tab is expected to raise OnChanged, which runs HandleOnTabChanged.
				int val = Tabs != null ? Mathf.Clamp(value, 0 , Tabs.ToggleButtons.Length - 1) : value;
				_selectedIndex = val;
				if(Tabs != null){
					if(!Tabs.ToggleButtons[val].Toggled){
						Tabs.ToggleButtons[val].ForceSelection();
					}
				}else{
					// With no tab group, the panels are refreshed directly, and SelectedIndex then
					// reads -1.
					HandleOnTabChanged(null);
				}
			}
		}

		public Drawer(){
			toggled = false;
			vanishingPoint = 0f;
		}
		
		protected override void Initialize (){
			base.Initialize ();

			GetComponent<BoxCollider2D>().enabled = false;
			
			//look for children tabs if available
			//else load them
			bool foundTabs = false;
			ToggleButtonGroup ToggleButtonGroupRef = null;
			foreach(Transform child in transform){
				ToggleButtonGroupRef = child.GetComponent<ToggleButtonGroup>();
				// Only a ToggleButtonGroup child named Tabs counts, and the loop stops at the
				// first match.
				foundTabs = foundTabs || (ToggleButtonGroupRef != null && ToggleButtonGroupRef.name == "Tabs");
				if(foundTabs){
					break;
				}
			}
			if(foundTabs){
				Tabs = ToggleButtonGroupRef;
			}else{
				// With no such child, a tab group is created from the prefab and parented to the
				// drawer.
				GameObject TabsGO = (GameObject)GameObject.Instantiate(Resources.Load("UIPrefabs/Toggle Button Group"), transform.position, transform.rotation);
				TabsGO.name = "Tabs";
				AddChild(TabsGO);
				Tabs = TabsGO.GetComponent<ToggleButtonGroup>();
			}


			engineRef = GameObject.FindObjectOfType<BlankEngine>();
			if(engineRef == null){
				Debug.LogWarning("Could not grab engineRef");
			}
			offsetRef = Camera.main.GetComponent<OffsetVanishing>();
			if(offsetRef == null){
				Debug.LogWarning("Could not grab offsetRef");
			}

			GameObject guiCam = GameObject.Find("GUICamera");
			guiCamRef = guiCam != null ? guiCam.GetComponent<Camera>() : null;
			if(guiCamRef == null){
				Debug.LogWarning("Could not get guiCamRef");
			}

			Bounds box = renderer.bounds;

			//Calculate our default closed location
			Camera cam = guiCam != null ? guiCam.GetComponent<Camera>() : null;
			if(cam != null){
				//set upper right corner of our drawer to upper right corner of the screen
				Vector3 vector = cam.ViewportToWorldPoint(new Vector3(1,1,0));
				// Puts the drawer's top edge at the top of the view and its left edge 1 unit
				// inside the right edge (centre x minus extents.x equals the view's right x minus
				// 1), so only a sliver shows while closed.
				transform.position = new Vector3(vector.x + box.extents.x - 1, vector.y - box.extents.y, 0f);
			}
			DefaultPosition = transform.position;

			// A zero vector means the position was not set in the Inspector, so the drawer's left
			// edge is placed at 15% of the view width. Without a camera, it lands at world x 0.
			if(FullExpandedPosition == new Vector3())
			{
				Vector3 vector = Vector3.zero;
				if(cam != null){
					vector = cam.ViewportToWorldPoint(new Vector3(.15f,1,0));
				}
				FullExpandedPosition = new Vector3(vector.x + box.extents.x, DefaultPosition.y, DefaultPosition.z);
			}

			
			
			// Same rule for the narrower open position, with the left edge at 60% of the view
			// width.
			if(ExpandedPosition == new Vector3()){
				Vector3 vector = Vector3.zero;
				if(cam != null){
					vector = cam.ViewportToWorldPoint(new Vector3(.6f,1,0));
				}
				ExpandedPosition = new Vector3(vector.x + box.extents.x, DefaultPosition.y, DefaultPosition.z);
			}

			Tabs.OnChanged += HandleOnTabChanged;
			// update the stuff
			HandleOnTabChanged(Tabs.SelectedToggleButon);

		}

		//screw performance - lets make it all about aesthetics
		public override void Update ()
		{
			base.Update ();

			//decide to grab vanity tabs
			if(engineRef != null && CreateCharacterTabFromGroup != null && engineRef.gameStates.Count > 0){
				if(characterRef == null){
					characterRef = engineRef.CurrentGameState.GetCharacter();
				}
				if(characterRef == null){
					return;
				}
				// An empty prefabId counts as a character not yet created: only the creation tab
				// stays usable, or no tab at all while the drawer is Disabled.
				if(string.IsNullOrEmpty(characterRef.prefabId)){
					if(!disabled){
						// Can create a new character
						// but not edit until they create character
						Array.ForEach(Tabs.ToggleButtons, (ToggleButton tbtn) => {
							tbtn.Disabled = tbtn != CreateCharacterTabFromGroup;
						});
					}else{
						// Cannot create or edit at this time
						Array.ForEach(Tabs.ToggleButtons, (ToggleButton tbtn) => {
							tbtn.Disabled = true;
						});
					}
				}else{
					// everything is good
					Array.ForEach(Tabs.ToggleButtons, (ToggleButton tbtn) => {
						tbtn.Disabled = false;
					});
				}	
			}

			//check on offset and attempt to lerp correctly
			if(offsetRef != null && offsetRef.percent != vanishingPoint){
				// Moves the offset a tenth of the remaining gap each frame; going from 0 toward -1
				// gives -0.1, then -0.19, then -0.271.
				offsetRef.percent+= (vanishingPoint - offsetRef.percent) * .1f;
			}
		}

		protected void HandleOnTabChanged(InteractableFocusableObject obj){
			int index = SelectedIndex;

			if(Panels.Length > 0){
				bool foundPanel = false;
				for(int i = Panels.Length  - 1; i > -1; i--){
					// A panel is shown only when its position in Panels equals SelectedIndex, so
					// an index of -1 or one past the last panel hides them all.
					if(i == index){
						foundPanel = true;
						Panels[i].Activate();
					}else{
						Panels[i].Deactivate();
					}
				}
			
				// The drawer opens when a panel is shown and closes when none is.
				if(foundPanel){
					Open();
				} else{
					Close();
				}
			}
		}

		public void Toggle(){
			// toggled changes only here, so the Open and Close calls made from tab changes do not
			// update it.
			toggled = !toggled;

			if(toggled){
				Open();
			}else{
				Close();
			}
		}

		public void OpenTo(int index){

			SelectedIndex = index;
			Open();

		}

		public void Open(){
			StartCoroutine(_Open());
		}

		protected IEnumerator _Open(){
			// Polls every 0.01 s until initialization is done and any previous open has cleared
			// transitioning.
			while(!Initialized || transitioning){
				Debug.Log("Transitioning? " + transitioning.ToString() + " will wait");
				yield return new WaitForSeconds(.01f);
			}
			transitioning = true;
			vanishingPoint = -1f;
			// The first tab opens to FullExpandedPosition and every other tab to the narrower
			// ExpandedPosition. UpdatePanelPosition runs on every tween step, and each run clears
			// transitioning.
			iTween.MoveTo(
				gameObject, 
				iTween.Hash(
					"position", SelectedIndex != 0 ? ExpandedPosition : FullExpandedPosition,
					"onupdate", "UpdatePanelPosition",
					"oncomplete", "UpdatePanelPosition")
			);

		}

		public void Close(){
			// Unlike _Open, this neither waits nor sets transitioning; it simply restarts the
			// tween toward DefaultPosition.
			vanishingPoint = 0f;
			iTween.MoveTo(
				gameObject, 
				iTween.Hash(
			"position", DefaultPosition)
			);
		}

		protected IEnumerator _Close(){
			
			while(!Initialized || transitioning){
				Debug.Log("Transitioning? " + transitioning.ToString() + " will wait");
				yield return new WaitForSeconds(.01f);
			}
			transitioning = true;
			vanishingPoint = 0f;
			iTween.MoveTo(
				gameObject, 
				iTween.Hash(
					"position", DefaultPosition,
					"oncomplete", "ResetTransitioning")
			);
			
		}
		
		protected Bounds EncapsulateAllChildren(Transform t){
			// A node with no renderer or collider adds a zero-size box at its own position, which
			// still stretches the result to include that point.
			Bounds bounds = t.renderer != null ? t.renderer.bounds : (t.collider != null ? t.collider.bounds : new Bounds(t.position, Vector3.zero));
			
			foreach(Transform child in t){
				bounds.Encapsulate(EncapsulateAllChildren(child));
			}
			
			return bounds;
		}

		//force some alignment.
		public void UpdatePanelPosition(){
			// Clearing transitioning here is what lets a waiting _Open proceed.
			transitioning = false;
			if(SelectedIndex < 0){
				return;
			}
			//get effector's worldspace bound.
			DrawerPanel effector = Panels[SelectedIndex];

			Bounds effectBounds = EncapsulateAllChildren(effector.transform);

			// Shifts the panel's children by the gap between their combined centre and the panel's
			// origin, so the content is centred on the panel; a centre at 3.5 with the origin at 3
			// moves each child 0.5 left.
			float xOffset = effectBounds.center.x - effector.transform.position.x;
			//move all of that offset to origin to zero out the effector's x position.	
			foreach(Transform child in effector.transform){
				Vector3 newPosition = child.position;
				newPosition.x -= xOffset;
				// A child named ScrollBox is left where it is.
				if(child.name != "ScrollBox"){
					child.position = newPosition;
				}
			}

			//realign to focused element.
			Bounds focusBounds = EncapsulateAllChildren(Tabs.transform);
			// The x here is the right edge of the Tabs bounds, because it adds the extents to the
			// centre.
			float leftEdgeOfFocus = focusBounds.center.x + focusBounds.extents.x;
			float rightMostBoundary = guiCamRef.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

			// Centres the panel between that edge and the right edge of the screen; an edge at 2
			// and a screen boundary at 8 give x = 5.
			float newX = leftEdgeOfFocus + ((rightMostBoundary - leftEdgeOfFocus) * .5f);

			Vector3 rightAlignedPosition = effector.transform.position;
			rightAlignedPosition.x = newX;
			effector.transform.position = rightAlignedPosition;
		}

		public void ResetTransitioning(){
			transitioning = false;
		}
	}
}
