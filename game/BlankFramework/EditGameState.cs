/*
 * The edit screen in the "EditArea": a character file opens into the area's Character; otherwise a
 * new character starts blank, or comes back from the temporary save when the last new one was left
 * unsaved. CharacterFile is the name a new character will be saved under (set when its body is
 * chosen, cleared by a save); leaving with a new character in progress keeps it with SaveAsTemp
 * and sets LastSavedTemp. A new character begun while the gallery is full opens the screen's
 * CharacterLimitPopup. A touch that starts off the UI and near the character paints while the paint
 * renderer runs; one that starts elsewhere orbits the camera.
 */
using UnityEngine;

namespace BlankFramework {
	public class EditGameState : GameState {
		public static string CharacterFile = "";
		public static bool LastSavedTemp = false;

		// 9 shelves of 3 in the gallery
		public const int MaxCharacters = 27;

		public PaintController paintController;
		protected EditOrbitCameraController orbitController;
		protected string file;

		public EditGameState(string file) : base() {
			this.file = file;
		}

		public override StateArea GetStateArea() {
			return StateArea.FindStateArea("EditArea");
		}

		protected override void Init() {
			base.Init();
			inputController = new InputController();
			paintController = FindObjectOfType<PaintController>();

			orbitController = Camera.main.GetComponent<EditOrbitCameraController>();
			StateArea area = GetStateArea();
			orbitController.target = area.lookTarget != null ? area.lookTarget.transform : GetCharacter().transform;
			orbitController.InitializeOrbit();
		}

		protected override void loadUIScreen() {
			uiScreen = UIScreen.LoadUIScreen("EditScreen");
		}

		public override void Setup() {
			base.Setup();

			Character character = GetCharacter();
			if (!string.IsNullOrEmpty(file)) {
				character.Deserialize(file);
				return;
			}

			// a new character: blank, or the one left unsaved last time
			if (character.prefabModel != null)
				Object.DestroyImmediate(character.prefabModel);
			character.prefabModel = null;
			character.prefabId = "";
			character.Filename = "";
			character.ImageFilename = "";

			if (LastSavedTemp && !string.IsNullOrEmpty(CharacterFile))
				character.DeserializeTemp(CharacterFile);
			else
				CharacterFile = "";

			if (FileManager.GetCharacterFiles().Length >= MaxCharacters) {
				CharacterLimitPopup[] popups = uiScreen.GetComponentsInChildren<CharacterLimitPopup>(true);
				if (popups.Length > 0)
					popups[0].OpenPanel();
			}
		}

		public override void OnUpdate() {
			base.OnUpdate();

			InputController input = inputController;
			if (input.InputStarted && input.CurrentInputState == InputState.WORLD
			    && NormalDetector.MouseNearCharacter(input.InputPositions[0], 0.2f, Camera.main)) {
				input.CurrentInputState = InputState.CHARACTER;
			}

			if (input.InputPositions.Count == 0 || HasActivePopup)
				return;

			Vector3 position = input.InputPositions[0];
			if (input.CurrentInputState == InputState.CHARACTER) {
				if (paintController != null && paintController.Enabled)
					paintController.AddPaintInput(input.LastMousePosition, position);
			} else if (input.CurrentInputState == InputState.WORLD) {
				Vector3 delta = position - input.LastMousePosition;
				orbitController.UpdateRotation(delta.x, delta.y);
			}
		}

		public override void OnExit() {
			if (paintController != null)
				paintController.StopPaintRenderer();

			Character character = GetCharacter();
			if (string.IsNullOrEmpty(file) && !string.IsNullOrEmpty(CharacterFile) && !string.IsNullOrEmpty(character.prefabId)) {
				character.SaveAsTemp(CharacterFile);
				LastSavedTemp = true;
			}

			base.OnExit();
		}
	}
}
