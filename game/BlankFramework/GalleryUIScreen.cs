using UnityEngine;

// Custom code for a specific Screen.
// You *CAN* just rename this class and use it on a prefab.
// This is likely better for organization.

namespace BlankFramework {
public class GalleryUIScreen : UIScreen {
	public NoSavedCharactersPopup NoSavedPopup;

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();

		if ( FileManager.GetCharacterFiles().Length <= 0 ) {
			NoSavedPopup.OpenPanel();
		}
	}

	public override void Dispose() {
		base.Dispose();
	}

} // End GalleryUIScreen

} // End Namespace
