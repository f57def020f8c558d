/*
 * Groups toggle buttons so that, unless AllowMultiple is set, at most one stays toggled, and
 * reports the current selection through OnChanged. The group subscribes to each button's
 * before-change and change events: before-change records which index was selected, and change then
 * clears or keeps that previous button according to AllowNone. Update also sweeps the array each
 * frame and untoggles every button after the first toggled one. Replacing the array or changing
 * AllowMultiple unsubscribes from the buttons before subscribing again, so handlers are not
 * doubled.
 */
using UnityEngine;
using System;

namespace BlankFramework
{
	/// <summary>
	/// Class that represents a toggle button group element
	/// </summary>
	public class ToggleButtonGroup : Panel
	{
		/// <summary>
		/// Field that holds the disabled state of the toggle button group
		/// </summary>
		[SerializeField]
		protected bool disabled;

		/// <summary>
		/// Array of editor selected toggle buttons
		/// </summary>
		[SerializeField]
		protected ToggleButton[] toggleButtons;

		/// <summary>
		/// Field for the allow multiple
		/// </summary>
		[SerializeField]
		protected bool allowMultiple;

		/// <summary>
		/// Property for disabled
		/// </summary>
		public bool Disabled
		{
			get { return disabled; }
			set 
			{
				disabled = value;

				//pass the disabled flag to each toggle button
				if (ToggleButtons != null)
					Array.ForEach(ToggleButtons, tb => tb.Disabled = disabled);

				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the toggle buttons
		/// </summary>
		public ToggleButton[] ToggleButtons
		{
			get { return toggleButtons; }
			set
			{
				//remove all handlers first
				RemoveHandlers();

				toggleButtons = value;

				//add handlers back
				AddHandlers();	

				DirtyFlag = true;
			}
		}

		public bool AllowMultiple
		{
			get { return allowMultiple; }
			set 
			{
				RemoveHandlers();
				allowMultiple = value;
				AddHandlers();
			}
		}

		public int SelectedIndex
		{
			get 
			{
				if (ToggleButtons == null)
					return -1;

				var selectedbtn = SelectedToggleButon;
				// Index of the first toggled button, or -1 when the array is null or nothing is
				// toggled.
				return (selectedbtn != null) ? Array.IndexOf(ToggleButtons, selectedbtn) : -1;
			}
		}

		/// <summary>
		/// Property for the SelectedToggleButton
		/// </summary>
		public ToggleButton SelectedToggleButon
		{
			get 
			{
				if (ToggleButtons == null)
					return null;

				return Array.Find(ToggleButtons, tbtn => (tbtn.Toggled == true));
			}
		}

		public bool AllowNone = true;

		/// <summary>
		/// Field for the previously selected toggle button index;
		/// </summary>
		private int PreviousSelectedIndex;

		/// <summary>
		/// Event Handler that handles the toggle change event
		/// </summary>
		private UIEvent OnChangedInvoker;
		
		/// <summary>
		/// Event Handler for the OnChanged Event
		/// </summary>
		public event UIEvent OnChanged
		{
			add { this.OnChangedInvoker += value; }
			remove { this.OnChangedInvoker -= value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ToggleButtonGroup()
		{
			// These run through the property setters while the button array is still null, so they
			// only set the fields and skip all subscription work.
			Disabled = false;
			AllowMultiple = false;				
		}

		/// <summary>
		/// Function that is called to initialize the toggle button group
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			//add the event listeners
			AddHandlers();	
		}

		/// <summary>
		/// Function that is called every game frame
		/// </summary>
		public override void Update()
		{
			//keeps the button up state up to date
			if (ToggleButtons != null && !AllowMultiple)
			{
				// Single selection is enforced every frame: SelectedIndex returns the first
				// toggled button, so every later toggled one is cleared. Example: with buttons 1
				// and 3 toggled, only 1 stays.
				int selectedIndex = SelectedIndex;

				for(int i = 0,n = ToggleButtons.Length; i < n; i++)
				{
					if (ToggleButtons[i].Toggled && i != selectedIndex)
					{
						// Disabled while rewritten, as in OnToggleSelectionChanged, so the
						// group's own handlers don't clear the selected button too.
						var prevdisable = ToggleButtons[i].Disabled;
						ToggleButtons[i].Disabled = true;
						ToggleButtons[i].Toggled = false;
						ToggleButtons[i].Disabled = prevdisable;
					}
				}
			}

			base.Update();
		}


		#region Event Handlers

		/// <summary>
		/// Function that handlers adding the event handlers
		/// </summary>
		protected void AddHandlers()
		{
			//Add the event listeners
			if (toggleButtons != null)
			{
				Array.ForEach(ToggleButtons, tb =>
				{
					// Null entries in the array are skipped.
					if (tb != null)
					{
						tb.OnBeforechanged += OnToggleSelectionBeforeChange;
						tb.OnChanged += OnToggleSelectionChanged; 
					}
				});
				
			}	
		}

		/// <summary>
		/// Function that handles removing the event handlers
		/// </summary>
		protected void RemoveHandlers()
		{
			//Remove the event listeners
			if (toggleButtons != null)
			{
				Array.ForEach(ToggleButtons, tb =>
				{
					if (tb != null)
					{
						tb.OnBeforechanged -= OnToggleSelectionBeforeChange;
						tb.OnChanged -= OnToggleSelectionChanged; ;
					}
				});
				
			}
		}

		/// <summary>
		/// Function that handles when a toggle button is about to change its toggle state;
		/// </summary>
		protected void OnToggleSelectionBeforeChange(ToggleButton t)
		{
			//keep track of the previous index;
			PreviousSelectedIndex = SelectedIndex;
		}

		/// <summary>
		/// Function that handles when a toggle button has changed its toggle state;
		/// </summary>
		protected void OnToggleSelectionChanged(ToggleButton t)
		{
			// PreviousSelectedIndex was stored by OnToggleSelectionBeforeChange. The previous
			// button is disabled only while its Toggled is rewritten, and its own disabled state
			// is restored afterwards.
			if (!AllowMultiple && PreviousSelectedIndex > -1)
			{
				var prevdisable = ToggleButtons[PreviousSelectedIndex].Disabled;

				ToggleButtons[PreviousSelectedIndex].Disabled = true;
			
				// With AllowNone the previous button is always cleared, so clicking the selected
				// button can leave none selected. Without it, the previous button stays on only
				// when it is the one just clicked. Example: previous 2, clicking 0 clears 2, while
				// clicking 2 keeps 2 toggled.
				if (AllowNone)
				{
					ToggleButtons[PreviousSelectedIndex].Toggled = false;
				}
				else
				{
					ToggleButtons[PreviousSelectedIndex].Toggled = (Array.IndexOf(ToggleButtons, t) == PreviousSelectedIndex);
				}

				ToggleButtons[PreviousSelectedIndex].Disabled = prevdisable;
			}

			// Listeners receive the selected button, which is null when none is toggled; nothing
			// is raised while the group is disabled.
			if (!Disabled && OnChangedInvoker != null)
			{
				OnChangedInvoker(SelectedToggleButon);
			}
		}

		#endregion
	}
}
