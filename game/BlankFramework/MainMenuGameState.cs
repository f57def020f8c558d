/*
 * The main menu. menuOpen says whether the menu is open at once (the main-menu button of a screen
 * asks for it); otherwise the screen opens it by itself a little after it starts. The flag is set on
 * the screen's MenuOpen, which the screen applies again when it starts.
 */
using UnityEngine;

namespace BlankFramework {
	public class MainMenuGameState : GameState {
		protected bool menuOpen;

		public MainMenuGameState(bool menuOpen) : base() {
			this.menuOpen = menuOpen;
		}

		public override StateArea GetStateArea() {
			return StateArea.FindStateArea("MainMenuArea");
		}

		protected override void loadUIScreen() {
			uiScreen = UIScreen.LoadUIScreen("MainMenuScreen");

			MainMenuUIScreen screen = uiScreen as MainMenuUIScreen;
			if (screen != null && menuOpen)
				screen.MenuOpen = true;
		}
	}
}
