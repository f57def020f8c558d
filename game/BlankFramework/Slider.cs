/*
 * Implements a slider whose value, a fraction from 0 to 1, is shown by a bar child that moves
 * along the slider's extent, with increase and decrease step buttons as further children.
 * Initialize finds or spawns the three children, places the bar from the stored value and
 * subscribes to their press events while the slider is enabled. Pressing the slider jumps the bar
 * to the pointer and starts a drag that Update follows each frame until release.
 * ScreenToBarPosition turns a pointer coordinate into a value, and the PercentValue setter turns a
 * value back into a bar position and raises OnChanged.
 */
using UnityEngine;

namespace BlankFramework
{
	/// <summary>
	/// This is the Slider UIElement, it is composed of two buttons and a track
	/// </summary>
	public class Slider : InteractableFocusableObject
	{
		/// <summary>
		/// Field for the SliderDecrease UIElement gameobject
		/// </summary>
        [SerializeField]
        protected SliderDecrease decreaseIcon;

		/// <summary>
		/// Field for the SliderIncrease Element gameobject
		/// </summary>
        [SerializeField]
        protected SliderIncrease increaseIcon;

		/// <summary>
		/// Field for the SliderBar element gameobject
		/// </summary>
        [SerializeField]
        protected SliderBar sliderBar;

		/// <summary>
		/// Field for the slider track image
		/// </summary>
		[SerializeField]
		protected Sprite sliderTrack;

		/// <summary>
		/// Field for the PercentValue property
		/// </summary>
		[Range(0, 1)]
		[SerializeField]
		protected float percentValue;

		/// <summary>
		/// Value that set the amount the slider will move when the increase and decrease buttons are active
		/// </summary>
		[Range(0, 1)]
		public float StepValueAsPercent;

		/// <summary>
		/// Slider Mode Property either vertical or horizontal
		/// </summary>
		public SlideMode Mode;

		/// <summary>
		/// Flag if the slider is being dragged
		/// </summary>
		protected bool Drag;

		/// <summary>
		/// Reference to the GUI camera
		/// </summary>
		protected Camera guiCamRef;

		/// <summary>
		/// Event Handler for the OnChanged Event
		/// </summary>
		private UIEvent OnChangedInvoker;

		/// <summary>
		/// Property for the Decrease icon
		/// </summary>
		public SliderDecrease DecreaseIcon
		{
			get { return decreaseIcon; }
			set
			{
				// The assigned icon must not be null, since it is marked dirty at once; the icon
				// and the slider are both flagged so each redraws.
				decreaseIcon = value;
				decreaseIcon.DirtyFlag = true;
				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the Increase Icon
		/// </summary>
		public SliderIncrease IncreaseIcon
		{
			get { return increaseIcon; }
			set
			{
				increaseIcon = value;
				increaseIcon.DirtyFlag = true;
				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the SliderBar Element
		/// </summary>
		public SliderBar SliderBar
		{
			get { return sliderBar; }
			set
			{
				sliderBar = value;
				sliderBar.DirtyFlag = true;
				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the slider track image
		/// </summary>
		public Sprite SliderTrack
		{
			get { return sliderTrack; }
			set
			{
				sliderTrack = value;
				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the disabled state of the slider
		/// </summary>
		[SerializeField]
		public new bool Disabled
		{
			get { return disabled; }
			// Handlers are always removed first and re-added only when enabled, so repeated sets
			// never stack duplicate subscriptions; the three children must already exist, which
			// Initialize ensures.
			set
			{
				//Remove any event listeners before we change the disabled state
				RemoveSliderBarHandlers();
				RemoveIncreaseIconHandlers();
				RemoveDecreaseIconHandlers();

				// Focus is dropped on every set, even when the disabled state does not actually
				// change; before the set, while this slider and its children still count as enabled.
				RemoveFocus();

				//update disabled state
				disabled = value;
				SliderBar.Disabled = disabled;
				IncreaseIcon.Disabled = disabled;
				DecreaseIcon.Disabled = disabled;

				//reflect the dirty state in the individual components
				SliderBar.DirtyFlag = true;
				IncreaseIcon.DirtyFlag = true;
				DecreaseIcon.DirtyFlag = true;

				//Add Event Handlers if we are active
				if (!disabled)
				{
					AddSliderBarHandlers();
					AddIncreaseIconHandlers();
					AddDecreaseIconHandlers();
				}

				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Property for the percent value (from 0 to 1)
		/// </summary>
		public float PercentValue
		{
			get { return percentValue; }
			set
			{
				// The value is stored unclamped; the bar position goes through Map, which clamps,
				// so the bar stays on the track even for values outside 0..1.
				percentValue = value;

				//update position of the sliderbar when this value is set
				Vector3 barposition = transform.position;

				// Only the axis chosen by Mode is replaced; the other coordinates, including z,
				// come from the slider's own position.
				if (Mode == SlideMode.Horizontal)
				{
					barposition.x = BarPositionFromPercentValue(percentValue);
				}
				else
				{
					barposition.y = BarPositionFromPercentValue(percentValue);
				}

				// BarPositionFromPercentValue returns -1 when there is no bar, but that result is
				// never applied because the bar is moved only when it exists, and OnChanged is
				// raised only then too. Listeners are called on every set, even when the value is
				// unchanged.
				if (SliderBar != null)
				{
					SliderBar.transform.position = barposition;

					if (OnChangedInvoker != null)
					{
						OnChangedInvoker(this);
					}
				}

				DirtyFlag = true;
			}
		}

		/// <summary>
		/// Event Handler for the on changed event
		/// </summary>
		public event UIEvent OnChanged
		{
			add { OnChangedInvoker += value; }
			remove { OnChangedInvoker -= value; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Slider()
		{
			Drag = false;
		}

		/// <summary>
		/// Update function that updates the UI element.
		/// </summary>
		public override void Update()
		{
			//call base update function
			base.Update();

			//handle dragging the slider and dragging the bar
			if (Drag && SliderBar != null)
			{
				// While dragging, the pointer is re-read each frame so the bar follows it.
				// ScreenToBarPosition already raises OnChanged through PercentValue, so listeners
				// receive the event twice per dragged frame.
				if(Mode == SlideMode.Horizontal)
				{
					ScreenToBarPosition(Input.mousePosition.x);
				}
				else
				{
					ScreenToBarPosition(Input.mousePosition.y);
				}
				if (OnChangedInvoker != null)
				{
					OnChangedInvoker(this);
				}
			}

		}

		/// <summary>
		/// Virtual function that handles initializing the object
		/// </summary>
		protected override void Initialize()
		{
			//call the base initialize function
			base.Initialize();

			//find the gui camera ref
			GameObject guiCam = GameObject.Find("GUICamera");
			guiCamRef = guiCam != null ? guiCam.GetComponent<Camera>() : null;

			// When no GUI camera is held, ScreenToBarPosition falls back to Camera.main.
			if(guiCamRef == null)
			{
				Debug.LogWarning("Could not get GUICamera ref");
			}

			//Initialize the decrease icon
			if (gameObject.GetComponentInChildren<SliderDecrease>() != null)
			{
				// An existing child element is reused; otherwise the matching prefab is loaded
				// from Resources, named and parented with AddChild. Assigning through the property
				// marks the child dirty.
				DecreaseIcon = GetComponentInChildren<SliderDecrease>();
			}
			else
			{
				var sliderdecrease = Instantiate(Resources.Load("UIPrefabs/Slider Decrease"), transform.position, transform.rotation) as GameObject;
				sliderdecrease.name = "Slider Decrease";
				AddChild(sliderdecrease);
				DecreaseIcon = sliderdecrease.GetComponent<SliderDecrease>();
			}
			      
			//Initialize the increase icon
			if (gameObject.GetComponentInChildren<SliderIncrease>() != null)
			{
				IncreaseIcon = GetComponentInChildren<SliderIncrease>();
			}
			else
			{
				var sliderincrease = Instantiate(Resources.Load("UIPrefabs/Slider Increase"), transform.position, transform.rotation) as GameObject;
				sliderincrease.name = "Slider Increase";
				AddChild(sliderincrease);
				IncreaseIcon = sliderincrease.GetComponent<SliderIncrease>();
			}			

			//Initialize the slider bar
			if (gameObject.GetComponentInChildren<SliderBar>() != null)
			{
				SliderBar = GetComponentInChildren<SliderBar>();
			}
			else
			{
				var sliderbar = Instantiate(Resources.Load("UIPrefabs/SliderBar"), transform.position, transform.rotation) as GameObject;
				sliderbar.name = "SliderBar";
				AddChild(sliderbar);
				SliderBar = sliderbar.GetComponent<SliderBar>();
			}

			//add a box collider to the slider if one does not already exist
			if (gameObject.GetComponent<BoxCollider2D>() == null)
			{
				// A collider is added only when missing, so one set up in the editor is kept.
				gameObject.AddComponent<BoxCollider2D>();
			}

			//move the slider to the proper place
			Vector3 barposition = transform.position;

			// The bar is placed from the serialized value without going through the PercentValue
			// setter, so OnChanged is not raised during initialization.
			if (Mode == SlideMode.Horizontal)
			{
				barposition.x = BarPositionFromPercentValue(PercentValue);
			}
			else
			{
				barposition.y = BarPositionFromPercentValue(PercentValue);
			}

			if (SliderBar != null)
			{
				SliderBar.transform.position = barposition;
			}

			//Set our icons and slider bar to the proper state
			SliderBar.Disabled = Disabled;
			IncreaseIcon.Disabled = Disabled;
			DecreaseIcon.Disabled = Disabled;

			//Add Event Handlers if we are active
			if (!Disabled)
			{
				// Handlers are added only here and in the Disabled setter; a slider that starts
				// disabled receives them once Disabled is later set to false.
				AddSliderBarHandlers();
				AddIncreaseIconHandlers();
				AddDecreaseIconHandlers();
			}

		}

		/// <summary>
		/// Function called when the mouse is pressed
		/// </summary>
		public override void OnDown()
		{
			base.OnDown();

			// A press on the slider moves the bar to the pointer at once. Drag then keeps it
			// following in Update until OnUp or a release on the bar clears it.
			if (Mode == SlideMode.Horizontal)
			{
				ScreenToBarPosition(Input.mousePosition.x);
			}
			else
			{
				ScreenToBarPosition(Input.mousePosition.y);
			}

			Drag = true;
		}

		/// <summary>
		/// Function called when the mouse is released
		/// </summary>
		public override void OnUp(bool over)
		{
			base.OnUp(over);
		
			Drag = false;
		}

		/// <summary>
		/// Virtual function that responsible for updating the element visually
		/// </summary>
		protected override void UpdateView()
		{
			//call base update view function
			base.UpdateView();

		}

		/// <summary>
		/// Function that adds event handlers for the slider bar element
		/// </summary>
		protected void AddSliderBarHandlers()
		{
			if (SliderBar != null)
			{
				SliderBar.OnMousePressed += SliderBarMousePressedHandler;
				SliderBar.OnMouseReleased += SliderBarMouseReleasedHandler;
			}
		}

		/// <summary>
		/// Function that removes event handlers for the slider bar element
		/// </summary>
		protected void RemoveSliderBarHandlers()
		{
			if (SliderBar != null)
			{
				SliderBar.OnMousePressed -= SliderBarMousePressedHandler;
				SliderBar.OnMouseReleased -= SliderBarMouseReleasedHandler;
			}
		}

		/// <summary>
		/// Function handler for when the slider bar is pressed down
		/// </summary>
		protected void SliderBarMousePressedHandler(InteractableFocusableObject obj)
		{
			// Pressing the bar itself also starts a drag, so grabbing the bar and pressing the
			// track behave the same from then on.
			Drag = true;
		}

		/// <summary>
		/// Function handler for when the slider bar is released
		/// </summary>
		protected void SliderBarMouseReleasedHandler(InteractableFocusableObject obj)
		{
			Drag = false;
		}

		/// <summary>
		/// Function that adds the event handlers for the increase button
		/// </summary>
		protected void AddIncreaseIconHandlers()
		{
			if (IncreaseIcon != null)
			{
				IncreaseIcon.OnMousePressed += IncreaseIconMousePressedHandler;
				IncreaseIcon.OnMouseReleased += IncreaseIconMouseReleasedHandler;
			}
		}

		/// <summary>
		/// Function that removes the increase icon event handlers
		/// </summary>
		protected void RemoveIncreaseIconHandlers()
		{
			if (IncreaseIcon != null)
			{
				IncreaseIcon.OnMousePressed -= IncreaseIconMousePressedHandler;
				IncreaseIcon.OnMouseReleased -= IncreaseIconMouseReleasedHandler;
			}			
		}

		/// <summary>
		/// Function handler for when the increase icon is clicked
		/// </summary>
		protected void IncreaseIconMousePressedHandler(InteractableFocusableObject obj)
		{
			// In vertical mode a larger value sits lower, because BarPositionFromPercentValue
			// negates the vertical offset, so increase subtracts the step to move the bar up. The
			// result is clamped to 0..1. Example: vertical, value 0.3, step 0.1 gives 0.2.
			PercentValue = Mathf.Clamp01(PercentValue + ((Mode == SlideMode.Vertical)?-StepValueAsPercent:StepValueAsPercent));
		}

		/// <summary>
		/// Function that handles the mouse up of the increase button
		/// </summary>
		protected void IncreaseIconMouseReleasedHandler(InteractableFocusableObject obj)
		{
		}

		/// <summary>
		/// Function that adds the event handlers for the decrease button
		/// </summary>
		protected void AddDecreaseIconHandlers()
		{
			if (DecreaseIcon != null)
			{
				DecreaseIcon.OnMousePressed += DecreaseIconMousePressedHandler;
				DecreaseIcon.OnMouseReleased += DecreaseIconMouseReleasedHandler;
			}
			
		}

		/// <summary>
		/// Function that removes the event handlers for the decrease button
		/// </summary>
		protected void RemoveDecreaseIconHandlers()
		{
			if (DecreaseIcon != null)
			{
				DecreaseIcon.OnMousePressed -= DecreaseIconMousePressedHandler;
				DecreaseIcon.OnMouseReleased -= DecreaseIconMouseReleasedHandler;
			}			
		}		

		/// <summary>
		/// Function handler that handles the mouse down of the decrease button
		/// </summary>
		protected void DecreaseIconMousePressedHandler(InteractableFocusableObject obj)
		{
			// Mirror of the increase handler: horizontal subtracts the step and vertical adds it,
			// clamped to 0..1.
			PercentValue = Mathf.Clamp01(PercentValue + ((Mode == SlideMode.Vertical) ? StepValueAsPercent : -StepValueAsPercent));
		}

		/// <summary>
		/// Function that handles the mouse up of the decrease button
		/// </summary>
		protected void DecreaseIconMouseReleasedHandler(InteractableFocusableObject obj)
		{
		}

		/// <summary>
		/// Function that handles taking the screen position of the mouse and updates the slider bar position to the new proper location.
		/// It also updates the percent value to the corresponding value of a progress bar.
		/// </summary>
		protected void ScreenToBarPosition(float val)
		{
			//determine if we have the proper element ref
			if(SliderBar == null)
			{
				return;
			}			

			//determine which camera we will use for our conversion
			var cam = (guiCamRef != null)?guiCamRef:Camera.main;

			// Half-extents are used: the track sprite's when one is set, otherwise the slider's
			// own renderer's, together with the bar renderer's.
			float length;
			float barlength;

			//determine the length of the slider bar and element bar
			if(Mode == SlideMode.Horizontal)
			{
				if (SliderTrack != null)
				{
					length = SliderTrack.bounds.extents.x;
				}
				else
				{
					length = spriteRenderer.bounds.extents.x;
				}
				
				barlength = SliderBar.renderer.bounds.extents.x;
			}
			else
			{
				if (SliderTrack != null)
				{
					length = SliderTrack.bounds.extents.y;
				}
				else
				{
					length = spriteRenderer.bounds.extents.y;
				}

				barlength = SliderBar.renderer.bounds.extents.y;
			}
			
			//determine the boundaries of the slider
			var deltaHigh = transform.position + ((Mode == SlideMode.Horizontal)
				?new Vector3(length - barlength, 0f)
				:new Vector3(0f, length - barlength));

			// deltaLow and deltaHigh are the world positions of the two ends: the track half-extent
			// less the bar half-extent, as BarPositionFromPercentValue places the bar. The pointer
			// coordinate is converted to world space, mapped onto 0..1 between those ends and
			// clamped, with the upper end mapping to 0 vertically. Example: horizontal, track extent
			// 4, bar extent 0.5, slider at x 0 gives ends at -3.5 and 3.5, and a pointer at world
			// x 1.75 gives 0.75.
			var deltaLow = transform.position - ((Mode == SlideMode.Horizontal)
				? new Vector3(length - barlength, 0f)
				: new Vector3(0f, length - barlength));

			//determine where on the slide the mouse is
			var worldPos = cam.ScreenToWorldPoint((Mode == SlideMode.Horizontal) ? new Vector3(val, 0f) : new Vector3(0f, val));

			//determine where in the valid range the slider value should be
			var newPos = (Mode == SlideMode.Horizontal)?Map(worldPos.x, deltaLow.x, deltaHigh.x, 0f, 1f):Map(worldPos.y, deltaHigh.y, deltaLow.y, 0f, 1f);

			//set the new percent value
			PercentValue = newPos;
		}

		/// <summary>
		/// Function that determines the world position of the slider bar based on the percent value
		/// </summary>
		protected float BarPositionFromPercentValue(float pct)
		{

			//determine if we have the proper element ref
			if (SliderBar == null)
			{
				return -1f;
			}

			float length;
			float barLength;

			var startPosition = transform.position;

			float newPosition;

			//determine the length of slider bar and the element bar
			if (Mode == SlideMode.Horizontal)
			{
				if (SliderTrack != null)
				{
					length = SliderTrack.bounds.extents.x;
				}
				else
				{
					length = spriteRenderer.bounds.extents.x;
				}

				barLength = SliderBar.renderer.bounds.extents.x;

				// The value is mapped from 0..1 to -1..1, scaled by the slider's world scale, then
				// multiplied below by the free travel (track half-extent minus bar half-extent).
				// Example: value 0.75, scale 1, track extent 2, bar extent 0.5 gives 0.5 × 1.5 =
				// 0.75 from the slider's centre.
				newPosition = Map(pct, 0f, 1f, -1f, 1f)*transform.lossyScale.x;
			}
			else
			{
				if (SliderTrack != null)
				{
					length = SliderTrack.bounds.extents.y;
				}
				else
				{
					length = spriteRenderer.bounds.extents.y;
				}

				barLength = SliderBar.renderer.bounds.extents.y;

				// Negated so that value 0 puts the bar at the top and 1 at the bottom.
				newPosition = -1f * Map(pct, 0f, 1f, -1f, 1f)*transform.lossyScale.y;
			}

			return (Mode == SlideMode.Horizontal) ? (startPosition.x + newPosition * (length - barLength)) : (startPosition.y + newPosition * (length - barLength));
			
		}

		/// <summary>
		/// Function that maps one range value to another and have the value be clamped to the new range.
		/// </summary>
		protected float Map(float val, float omin, float omax, float nmin, float nmax)
		{
			// Linear remap followed by a clamp to the new range, which requires nmin ≤ nmax; every
			// call here passes 0..1 or -1..1. Example: Map(0.25, 0, 1, -1, 1) is -0.5, and Map(2,
			// 0, 1, -1, 1) clamps to 1.
			return Mathf.Clamp(nmin + (nmax - nmin) * ((val - omin) / (omax - omin)),nmin,nmax);
		}

	}
}
