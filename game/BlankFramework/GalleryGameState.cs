/*
 * Fills a gallery of shelves with saved-character thumbnails and lets the player scroll through
 * them and pick one. Setup creates the gallery input controller, finds the camera controller and
 * then calls LoadCharacters, which loads each character's PNG onto a shelf anchor and sets the
 * camera's vertical scroll bounds. Each frame, OnUpdate passes drag input to the camera and turns
 * a tap on an anchor into a character index, which pushes an OptionState. OnExit destroys the
 * textures that LoadCharacters created.
 */
using System;
using System.Linq;
using UnityEngine;

namespace BlankFramework {
	public class GalleryGameState : GameState {
		protected bool trackInput;

		public GalleryCameraController camController;

		private GameObject[] shelves;

		protected InputState lastInputState = InputState.NONE;

		public override StateArea GetStateArea() {
			StateArea[] areas = FindObjectsOfType<StateArea> ();
			return areas.FirstOrDefault (x => x.areaID == "GalleryArea");
		}

		protected override void Init() {
		}

		public override void Setup() {
			base.Setup();

			inputController = new GalleryInputController();
			// camController has to be found before LoadCharacters runs, because LoadCharacters
			// writes its step size and bounds.
			camController = FindObjectOfType<GalleryCameraController>();
			trackInput = true;

			LoadCharacters ();
		}

		protected override void loadUIScreen() {
			uiScreen = UIScreen.LoadUIScreen("GalleryScreen");
		}

		public void LoadCharacters () {
			// Load the Shelves
			StateArea area = GetStateArea();
			// Nine shelves with three anchors each give 27 slots, filled in order, so slot n sits
			// on shelf n/3 at anchor n%3+1.
			shelves = new GameObject[9];
			for ( int i = 0; i < shelves.Length; i ++ ) {
				shelves[i] = area.content.transform.FindChild( "Shelf" + i ).gameObject;
			}

			// Load the Characters
			int count = 0;
			string[] paths = FileManager.GetCharacterFiles();
			foreach(GameObject shelf in shelves) {
				for ( int i = 0; i < 3; i ++ ) {
					// Get the anchor - turn it off if we don't have a corresponding character
					Transform anchor = shelf.transform.Find( "Anchor" + (i + 1) );
					// Anchors past the last character file are hidden, so seven files leave the
					// last two anchors of Shelf2 and every anchor on Shelf3 to Shelf8 switched
					// off.
					if ( count >= paths.Length ) {
						anchor.gameObject.SetActive( false );
						continue;
					}
					anchor.gameObject.SetActive( true );


					CharacterBox currentBox = anchor.gameObject.GetComponentInChildren<CharacterBox>();


					if ( currentBox != null && !string.IsNullOrEmpty( paths[count] ) ) {
						// The thumbnail is found by swapping the ".data" part of the character
						// path for ".png".
						string png = paths[count].Replace( ".data", ".png" );
						byte[] bytes = FileManager.LoadBytesFromFile( png );

						Texture2D tex = new Texture2D( 1, 1 );
						tex.LoadImage( bytes );
						tex.Apply ();

						currentBox.CharacterImage.renderer.material.mainTexture = tex;
					}

					count++;
				}
			}

			// Update the bounds
			int rowCount = Mathf.CeilToInt( paths.Length / 3.0f );
			float firstShelf = shelves[0].transform.position.y;
			float cameraOffset = area.cameraTarget.transform.position.y - firstShelf;
			float lastShelf = firstShelf;
			// With seven files, rowCount is ceil(7/3)=3, so the lower bound comes from shelves[1].
			// With two rows or fewer, both bounds equal the first shelf and the camera cannot
			// scroll.
			if ( rowCount > 2 ) {
				lastShelf = shelves[Math.Min(rowCount - 2, shelves.Length - 1)].transform.position.y;
			}

			firstShelf += cameraOffset;
			lastShelf += cameraOffset;

			camController.stepSize = 3.0f;
			camController.minBound = firstShelf;
			camController.maxBound = lastShelf;
		}

		public override void OnUpdate() {
			base.OnUpdate();

			GalleryInputController cont = inputController as GalleryInputController;
			if (cont.dragging)
				camController.UpdateVelocity(cont.dragY * 0.1f);

			// A selection only counts when input is released without a drag, the previous frame
			// was not over UI, and no character has already been picked.
			if ( lastInputState != InputState.UI && trackInput && inputController.InputReleased && !cont.dragging ) {
				Ray ray = Camera.main.ScreenPointToRay(inputController.LastMousePosition);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit)) {
					string name = hit.collider.gameObject.name;
					string parentName = hit.collider.gameObject.transform.parent.name;
					int anchor = 0;
					int shelf = 0;

					char anchorChar = name[name.Length-1];
					if ( int.TryParse( anchorChar.ToString(), out anchor ) ) {
						char shelfChar = parentName[parentName.Length-1];
						if ( int.TryParse( shelfChar.ToString(), out shelf ) ) {
							// The hit anchor and its shelf are read from the last digit of their
							// names, so Anchor3 on Shelf2 gives 2*3+(3-1)=8, the same order
							// LoadCharacters used.
							int index = (shelf * 3) + (anchor - 1);

							string[] paths = FileManager.GetCharacterFiles();
							Debug.Log("Selected Character :" + paths[index]);

							FindObjectOfType<BlankEngine>().PushState( new OptionState( paths[index] ) );
							// Stops further selections after the OptionState is pushed.
							trackInput = false;
						}
					}
				}
				
			}
			lastInputState = inputController.CurrentInputState;
			camController.UpdatePosition();
		}

		public override void OnExit() {
			int count = 0;
			int total = FileManager.GetCharacterFiles().Length;
			Texture2D emptyTexture = new Texture2D(0, 0);
			foreach(GameObject shelf in shelves) {
				for ( int i = 0; i < 3; i ++ ) {
					// Get the anchor - skip it if we don't have a corresponding character
					Transform anchor = shelf.transform.Find( "Anchor" + (i + 1) );
					// The same count limit as LoadCharacters ensures only the boxes that were
					// given a loaded texture are cleared.
					if ( count >= total ) {
						continue;
					}

					CharacterBox currentBox = anchor.gameObject.GetComponentInChildren<CharacterBox>();


					if ( currentBox != null ) {
						// Textures made with new Texture2D in LoadCharacters are destroyed here
						// and the material gets an empty placeholder.
						UnityEngine.Object.Destroy(currentBox.CharacterImage.renderer.material.mainTexture);
						currentBox.CharacterImage.renderer.material.SetTexture("_MainTex", emptyTexture);
					}

					count++;
				}
			}

			base.OnExit();
			camController.Stop();
		}
	}
}
