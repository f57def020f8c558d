using UnityEngine;

namespace BlankFramework {
// a generic popup for now asking if the user really wants to leave the app
public class LeavingAppPopup : PopupPanel {

    public Button Confirm, Cancel;

    public System.Action ThingToDo = null;
}

}
