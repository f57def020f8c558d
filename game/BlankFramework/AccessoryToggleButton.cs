using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// Toggle button that stands for one accessory in the accessories panel
	/// </summary>
	public class AccessoryToggleButton : ToggleButton
	{
		/// <summary>
		/// The accessory this button attaches
		/// </summary>
		public AccessoryConfig Config;
	}
}
