// Plain stand-in for Unity's engine: Input (mouse button 0 mirrored as one touch, and the back key).
namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 pendingPos;
		internal static bool pendingDown, pendingBack;
		static Vector3 pos;
		static bool down, lastDown, back;

		internal static void Reset() { pendingPos = pos = Vector3.zero; pendingDown = pendingBack = down = lastDown = back = false; }

		// at the start of each frame: take the pointer and back key the host has set
		internal static void NextFrame()
		{
			lastDown = down;
			pos = pendingPos; down = pendingDown;
			back = pendingBack; pendingBack = false;
		}

		public static Vector3 mousePosition { get { return pos; } }
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down && !lastDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !down && lastDown; }

		public static int touchCount { get { return down || lastDown ? 1 : 0; } }
		public static Touch GetTouch(int index) { return new Touch { position = pos }; }

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
	}
}
