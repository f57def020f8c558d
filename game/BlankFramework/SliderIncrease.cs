/*
 * Slider step button that, like the decrease button, only clears the inherited Bubbles flag.
 */
using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// This class represents the SliderIncrease UIElement
	/// </summary>
	public class SliderIncrease : Button
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SliderIncrease()
		{
			Bubbles = false;
		}

	}
}
