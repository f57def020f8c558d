/*
 * Base for popups: an optional close button, an open flag, and records on the engine's current
 * game state of which popup is showing.
 */
using UnityEngine;

namespace BlankFramework {
public class PopupPanel : Panel {

    public Button closeButton;

    public bool Open = false;

    protected BlankEngine engineRef;

    protected override void Initialize() {
        base.Initialize();
        if (closeButton != null) {
            closeButton.OnMouseReleased += HandleOnMouseReleased;
        }
        
        engineRef = FindObjectOfType<BlankEngine>();
        if (engineRef == null) {
            Debug.LogWarning("Could not get reference to BlankEngine in EditGameUIScreen:Init()");
        }

        // Every popup starts hidden after initialisation.
        ClosePanel();
    }

    void HandleOnMouseReleased(InteractableFocusableObject obj) {

         // close
        ClosePanel();
    }

    public virtual void OpenPanel() {
        gameObject.SetActive(true);

        Open = true;

        if (engineRef) {
            // Marks the current state as showing this popup.
            engineRef.CurrentGameState.HasActivePopup = true;
            engineRef.CurrentGameState.PopupReference = this;
        }
    }

    public virtual void ClosePanel() {
        gameObject.SetActive(false);

        Open = false;
        if (engineRef) {
            // Clears the current state's popup flag and reference, whichever popup set them.
            engineRef.CurrentGameState.HasActivePopup = false;
            engineRef.CurrentGameState.PopupReference = null;
        }
    }
}

}
