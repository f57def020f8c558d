using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// Class that represents a button that keeps a toggled state, switched by a release over it
	/// </summary>
	public class ToggleButton : Button
	{
		/// <summary>
		/// Field for the toggled state
		/// </summary>
		[SerializeField]
		protected bool toggled;

		/// <summary>
		/// Event Handler that is raised just before the toggled state changes
		/// </summary>
		private SelectionEvent OnBeforechangedInvoker;

		/// <summary>
		/// Event Handler that is raised once the toggled state has changed
		/// </summary>
		private SelectionEvent OnChangedInvoker;

		/// <summary>
		/// Event for before the toggled state changes
		/// </summary>
		public event SelectionEvent OnBeforechanged
		{
			add { OnBeforechangedInvoker += value; }
			remove { OnBeforechangedInvoker -= value; }
		}

		/// <summary>
		/// Event for after the toggled state has changed
		/// </summary>
		public event SelectionEvent OnChanged
		{
			add { OnChangedInvoker += value; }
			remove { OnChangedInvoker -= value; }
		}

		/// <summary>
		/// Property for the toggled state. A change raises OnBeforechanged and then OnChanged, unless
		/// the button is disabled: a disabled button is rewritten quietly.
		/// </summary>
		public virtual bool Toggled
		{
			get { return toggled; }
			set
			{
				if (toggled == value)
					return;

				bool raise = !Disabled;

				if (raise && OnBeforechangedInvoker != null)
					OnBeforechangedInvoker(this);

				toggled = value;
				DirtyFlag = true;

				if (raise && OnChangedInvoker != null)
					OnChangedInvoker(this);
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ToggleButton()
			: base()
		{
		}

		/// <summary>
		/// Toggles the button on and raises both events, even while it is disabled
		/// </summary>
		public virtual void ForceSelection()
		{
			if (OnBeforechangedInvoker != null)
				OnBeforechangedInvoker(this);

			toggled = true;
			DirtyFlag = true;

			if (OnChangedInvoker != null)
				OnChangedInvoker(this);
		}

		#region Event Forwarding

		public override void OnUp(bool over)
		{
			// Button.OnUp lets the release through only outside its click buffer
			bool toggles = over && !Disabled && (Time.time - timeOfClick > 1f);

			base.OnUp(over);

			if (toggles)
				Toggled = !Toggled;
		}

		#endregion

		#region UI Object Overrides

		protected override void UpdateView()
		{
			base.UpdateView();

			//a toggled button shows its active state
			if (Toggled && !Disabled)
				spriteRenderer.sprite = ClosestStateTo(ButtonState.Active);
		}

		#endregion
	}
}
