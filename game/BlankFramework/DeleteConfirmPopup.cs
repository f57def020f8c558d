/*
 * Delete confirmation popup exposing confirm and cancel buttons.
 */
using UnityEngine;

namespace BlankFramework {
public class DeleteConfirmPopup : PopupPanel {

    public Button Confirm, Cancel;

    protected override void Initialize() {
        base.Initialize();
    }

}

}
