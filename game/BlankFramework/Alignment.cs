/*
 * Shared alignment and slide-direction choices for UI layout code.
 */
using UnityEngine;

namespace BlankFramework {
	public enum Horizontal
	{
		Left,
		Center,
		Right
	}

	public enum Vertical
	{
		Bottom,
		Center,
		Top
	}

	public enum SlideMode
	{
		Horizontal,
		Vertical
	}
}
