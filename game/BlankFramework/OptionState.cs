/*
 * Game state for viewing one saved character. Setup finds the "OptionArea" scene area, loads the
 * character, aims the orbit camera at its LookTarget and finds the photo booth. The export button
 * on the option screen triggers a screenshot, and mouse drags in the world rotate the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BlankFramework
{
	public class OptionState:GameState
	{
		public PhotoBooth photoBooth;
		EditOrbitCameraController orbitController;
		public string characterFile = "";
		/// <summary>
		/// characterFileName is a full path under FileManager.CharacterSaveDirectory; Setup and the
		/// option screen strip that prefix off.
		/// </summary>
		public OptionState (string characterFileName) : base()
		{
			characterFile = characterFileName;
			orbitController = Camera.main.GetComponent<EditOrbitCameraController> ();	
			// Init later replaces this controller with a GalleryInputController and finds the
			// orbit controller again.
			inputController = new InputController();
		}

		public override StateArea GetStateArea ()
		{
			StateArea[] areas = GameObject.FindObjectsOfType<StateArea> ();	
			
			return areas.FirstOrDefault (x => x.areaID == "OptionArea");
		}
		public override void Setup ()
		{
			base.Setup ();
			Character _character = GetStateArea ().GetComponentInChildren<Character>();
			orbitController.target = GetStateArea ().content.transform.Find("LookTarget");
			photoBooth = GetStateArea ().gameObject.GetComponentInChildren (typeof(PhotoBooth)) as PhotoBooth;
			// The directory prefix is cut by length. For example, a directory of "saves/" leaves
			// "hero.data" from "saves/hero.data", so the path must start with that directory.
			string localName = characterFile.Remove (0, FileManager.CharacterSaveDirectory.Length);
			_character.Deserialize (localName);
		}
		protected override void loadUIScreen ()
		{
			uiScreen = UIScreen.LoadUIScreen ("OptionScreen");
			(uiScreen as OptionUIScreen).CharacterFile = this.characterFile;
            (uiScreen as OptionUIScreen).exportButton.OnMouseReleased += takeScreenShot;
		}
		protected override void Init ()
		{
			base.Init ();
			inputController = new GalleryInputController ();	
			orbitController = GameObject.FindObjectOfType (typeof(EditOrbitCameraController)) as EditOrbitCameraController;
			orbitController.target = GetStateArea().content.transform.Find("LookTarget");
			this.orbitController.InitializeOrbit ();
		}
		private void takeScreenShot (InteractableFocusableObject obj)
		{
			// Nothing happens when there is no booth or no file name.
			if (photoBooth != null && characterFile != "") {
				photoBooth.TakePicture (this.characterFile);
			}
		}
		public override void OnUpdate ()
		{
			base.OnUpdate ();	
			if (inputController == null) {
				return;
			}
			if (inputController.CurrentInputState == InputState.WORLD && inputController.InputPositions.Count > 0 && inputController.CurrentInputState != InputState.UI) {
				// The mouse movement since the last input frame becomes the rotation, using its x
				// and y deltas.
				Vector3 delta = Input.mousePosition - inputController.LastMousePosition;
				orbitController.UpdateRotation (delta.x, delta.y);
			}			
		}
		public override bool HandleBack ()
		{
			//currently doesn't support the state stack so we return false letting the
			//input system know that it should not bother moving us back.
			return false;
		}
	}
}
