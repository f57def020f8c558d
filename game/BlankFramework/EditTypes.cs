/*
 * Enumerations for edit anchors, edit panels, input focus and paint modes.
 */
using UnityEngine;

namespace BlankFramework {
	public enum AccessoryAnchorID
	{
		HEAD,
		ARM,
		TORSO
	}

	public enum EditPanelType
	{
		CHARACTER,
		ACCESSORY,
		PAINT,
		DECAL
	}

	public enum InputState
	{
		NONE,
		UI,
		WORLD,
		CHARACTER
	}

	public enum PaintMode
	{
		PAINT,
		ERASE,
		DECAL
	}
}
