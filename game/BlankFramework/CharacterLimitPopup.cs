/*
 * Popup whose gallery button opens the gallery state and closes the popup.
 */
using UnityEngine;
using BlankFramework;

namespace BlankFramework {
public class CharacterLimitPopup : PopupPanel {

    public Button gotoGalleryButton;

    private void HandleOnMouseReleased(InteractableFocusableObject obj) {

        BlankEngine myEngine = FindObjectOfType(typeof(BlankEngine)) as BlankEngine;
        myEngine.PushState(new GalleryGameState());

         // close
        ClosePanel();
    }

    protected override void Initialize() {
        base.Initialize();
        
        // Subscribed after base.Initialize, which wires the close button and hides the panel.
        gotoGalleryButton.OnMouseReleased += HandleOnMouseReleased;
    }
}

}
