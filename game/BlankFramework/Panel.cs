using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// Class that represents a panel, a UI element that holds other elements over a background
	/// </summary>
	public class Panel : UIObject
	{
		/// <summary>
		/// The renderer that draws the panel's background; the panel's own sprite renderer when none is set
		/// </summary>
		public SpriteRenderer Background;

		/// <summary>
		/// Constructor
		/// </summary>
		public Panel()
			: base()
		{
		}

		/// <summary>
		/// Function that is called to initialize the panel
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			if (Background == null)
			{
				Background = spriteRenderer;
			}
		}
	}
}
