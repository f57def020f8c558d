using UnityEngine;
using BlankFramework;

namespace BlankFramework {
// a basic script that prints version information to a text mesh in the scene
// for other useful scripts, including UI controls, see BlankFramework/Scripts/UI/AlignToScreen.cs
public class VersionText : MonoBehaviour {

	public void Start() {

		// push the text to the edge of the canvas - leaving a minimum of 5 pixels padding
		Vector2 v = new Vector2(Screen.width/2f - 5f, Screen.height/2f - 5f);

		guiText.pixelOffset = v;
		guiText.text = GlobalConfig.GetProperty("version") + " " + GlobalConfig.GetProperty("buildConfig");
	}
}

}
