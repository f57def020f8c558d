/*
 * Slider step button that differs from Button only by clearing the inherited Bubbles flag.
 */
using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// This class represents the SliderDecrease UIElement
	/// </summary>
	public class SliderDecrease : Button
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SliderDecrease()
		{
			Bubbles = false;
		}

	}
}
