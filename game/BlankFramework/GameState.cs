/*
 * Base of every game state (a "page" of the game). BlankEngine makes a state current, calls Setup
 * (Init, then loadUIScreen), OnUpdate each frame, HandleBack on the back key and OnExit when the
 * state is left. A state owns its input controller and its UI screen; PopupPanel records the open
 * popup in HasActivePopup and PopupReference. GetStateArea names the scene area the state plays in,
 * and GetCharacter is the Character found in that area.
 */
using UnityEngine;

namespace BlankFramework {
	public class GameState {
		public InputController inputController;
		public UIScreen uiScreen;
		public bool HasActivePopup;
		public PopupPanel PopupReference;

		public GameState() {
		}

		public virtual StateArea GetStateArea() {
			return null;
		}

		public Character GetCharacter() {
			StateArea area = GetStateArea();
			return area != null ? area.GetComponentInChildren<Character>() : null;
		}

		public virtual void Setup() {
			Init();
			loadUIScreen();
		}

		protected virtual void Init() {
		}

		protected virtual void loadUIScreen() {
		}

		public virtual void OnUpdate() {
			if (inputController != null)
				inputController.OnUpdate();
		}

		public virtual void OnExit() {
			if (uiScreen != null) {
				uiScreen.Dispose();
				Object.Destroy(uiScreen.gameObject);
			}
			uiScreen = null;
			HasActivePopup = false;
			PopupReference = null;
		}

		// true lets the engine go back to the previous state
		public virtual bool HandleBack() {
			return true;
		}

		protected static T FindObjectOfType<T>() where T : Object {
			return Object.FindObjectOfType<T>();
		}

		protected static T[] FindObjectsOfType<T>() where T : Object {
			return Object.FindObjectsOfType<T>();
		}
	}
}
