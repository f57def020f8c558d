using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// This class represents the slider bar element
	/// </summary>
	public class SliderBar : Button
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SliderBar()
		{

		}
	}
}
