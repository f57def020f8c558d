/*
 * Button states, focus and 2D interaction contracts, and the delegates UI events use.
 */
using UnityEngine;

namespace BlankFramework {
	public enum ButtonState
	{
		Normal,
		Over,
		Active,
		Disabled
	}

	public interface IFocusable
	{
		void SetFocus();
		void RemoveFocus();
		bool HasStrictFocus();
		bool HasFocus();
	}

	public interface IInteractable2D
	{
		void OnOver();
		void OnExit();
		void OnDown();
		void OnUp(bool over);
	}

	/// <summary>
	/// Carries the object that raised the event.
	/// </summary>
	public delegate void UIEvent(InteractableFocusableObject obj);

	public delegate void SelectionEvent(ToggleButton t);
}
