/*
 * Reads the pointer once a frame for a game state: InputPositions holds the pointer while it is
 * pressed, InputStarted and InputReleased are true on the frames of press and release, and
 * LastMousePosition is the pointer of the frame before (this frame's on a press, so deltas start at
 * zero). GUIHit says whether the press started on an enabled 2D collider under the GUI camera;
 * CurrentInputState is then UI or WORLD, and NONE once released.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BlankFramework {
	public class InputController {
		public InputState CurrentInputState = InputState.NONE;
		public List<Vector3> InputPositions = new List<Vector3>();
		public Vector3 LastMousePosition;
		public bool InputStarted;
		public bool InputReleased;
		public bool GUIHit;

		protected bool wasDown = false;
		protected Vector3 previousPosition;

		public InputController() {
		}

		public virtual void OnUpdate() {
			bool down = Input.GetMouseButton(0);
			Vector3 position = Input.mousePosition;

			InputStarted = down && !wasDown;
			InputReleased = !down && wasDown;
			wasDown = down;

			LastMousePosition = InputStarted ? position : previousPosition;
			previousPosition = position;

			InputPositions.Clear();
			if (down)
				InputPositions.Add(position);

			if (InputStarted) {
				GUIHit = hitsGUI(position);
				CurrentInputState = GUIHit ? InputState.UI : InputState.WORLD;
			} else if (!down) {
				CurrentInputState = InputState.NONE;
			}
		}

		protected static bool hitsGUI(Vector3 screenPosition) {
			GameObject guiCamera = GameObject.FindGameObjectWithTag("GUICamera");
			if (guiCamera == null)
				return false;

			Vector3 point = guiCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1));
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
				if (box.enabled && box.OverlapPoint(point))
					return true;
			}
			return false;
		}
	}
}
