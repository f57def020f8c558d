using System;
using System.Linq;

namespace BlankFramework
{
	public class MainMenuPanel:Panel, IDisposable
	{
		//this is an overarching type for any panel that will appear in a separate panel from the main avatar
		//animation panel.  Provides a close button, etc
		public Action OnCloseClicked;
		public MainMenuUIScreen screen;
		public Button CloseButton;
		#region Init
		protected override void Initialize ()
		{
			base.Initialize ();
			CloseButton.OnMouseReleased += HandleCloseButtonClick;
		}
		public virtual void PositionAssets () 
		{
		}
		protected virtual void HandleCloseButtonClick (InteractableFocusableObject obj)
		{
			if (OnCloseClicked != null) {
				OnCloseClicked ();
			}
		}
		public virtual void Dispose ()
		{
			CloseButton.OnMouseReleased -= HandleCloseButtonClick;
		}
		#endregion
	}
}
