using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// Keeps the one UI element that has the focus
	/// </summary>
	public class FocusManager
	{
		private static FocusManager instance;

		/// <summary>
		/// The focus manager, made on first use
		/// </summary>
		public static FocusManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FocusManager();
				}

				return instance;
			}
		}

		/// <summary>
		/// The element that has the focus, or null
		/// </summary>
		public InteractableFocusableObject Focus { get; set; }
	}
}
