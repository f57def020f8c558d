/*
 * Popup whose button closes it and opens the edit state with an empty argument.
 */
using UnityEngine;
using BlankFramework;

namespace BlankFramework {
public class NoSavedCharactersPopup : PopupPanel {

   public Button GoToEditButton;

    protected override void Initialize() {

        // base.Initialize calls ClosePanel, which removes a handler not yet attached. The
        // subscription below therefore survives initialisation.
        base.Initialize();
        GoToEditButton.OnMouseReleased += HandleOnMouseReleased;
    }

    protected void HandleOnMouseReleased(InteractableFocusableObject obj) {

        // Closing first clears the popup flags on the current state before the new state is
        // pushed.
        ClosePanel();

        // for this app - we always want the blank character to come up
        BlankEngine myEngine = FindObjectOfType<BlankEngine>();
        
        if (myEngine != null) {
            GameState state = new EditGameState("");
            myEngine.PushState(state);
        }
    }

    /// <summary>
    /// Detaches the button handler on every close.
    /// </summary>
    public override void ClosePanel() {
        base.ClosePanel();
        GoToEditButton.OnMouseReleased -= HandleOnMouseReleased;
    }

   
}

}
