/*
 * Popup about internet connectivity with only the base popup behaviour.
 */
using UnityEngine;

namespace BlankFramework {
public class InternetConnectionPopup : PopupPanel {
}

}
