/*
 * Runs the paint drawer: a toggle group of paint color buttons, with the first one forced on, plus
 * alpha and size sliders. All three send their values to the PaintController on the first
 * Projector found in the scene, and a color choice also tints the alpha slider's icons. Activate
 * resets both sliders to 0.5 and starts the edit state's paint renderer once. Dispose stops the
 * renderer and clears that flag, so the next Activate starts it again.
 */
using UnityEngine;
using System.Collections.Generic;

using BlankFramework;

namespace BlankFramework
{
	public class PaintPanel : DrawerPanel 
	{
		//--------------------------------------------------
		//  Public Variables
		//--------------------------------------------------
		public Slider alphaSlider;
		public Slider sizeSlider;
		
		//--------------------------------------------------
		//  Protected Variables
		//--------------------------------------------------
		protected bool HasStartedPainting;
		/// <summary>
		/// One button for each PaintColorConfig, in AvailablePaintColors order;
		/// positionPaintButtons lays them out by this index.
		/// </summary>
		public List<ToggleButton> paintSelections;
		protected BlankEngine engineRef;
		
		//--------------------------------------------------
		//  Private Variables
		//--------------------------------------------------
		private Projector proj;
		private ToggleButtonGroup paintSelectionGroup;
		
		//--------------------------------------------------
		//  Constructor
		//--------------------------------------------------

		//--------------------------------------------------
		//  Get / Set
		//--------------------------------------------------

		//--------------------------------------------------
		//  Initialization
		//--------------------------------------------------	
		protected override void Initialize() 
		{
			base.Initialize();
			
			// Every color, alpha and size change goes to the PaintController on this projector's
			// GameObject.
			proj = FindObjectOfType(typeof(Projector)) as Projector;
			
			engineRef = FindObjectOfType<BlankEngine>();
			if(engineRef == null)
			{
				Debug.LogWarning("Could not get engineRef");
			}
			
			paintSelections = new List<ToggleButton>();
			// The group must exist first, because each color button is parented to its transform.
			createPaintSelectionGroup();
			createPaintSelectionButtons();
		}

		private void createPaintSelectionGroup()
		{
			GameObject me = (GameObject)Instantiate(Resources.Load("UIPrefabs/Toggle Button Group", typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity);
	 		me.transform.parent = transform;
			me.transform.localPosition = new Vector3(0,0,0);
			
			me.name = "Paint Selection Toggle Group";
			
			paintSelectionGroup = me.GetComponent(typeof(ToggleButtonGroup)) as ToggleButtonGroup;
			// With AllowNone off the group is meant to keep one color selected; the first button
			// is forced on once all buttons exist.
			paintSelectionGroup.AllowNone = false;
			
			UIUtils.ClearToggleGroup(paintSelectionGroup);
		}
		
		private void createPaintSelectionButtons()
		{
			paintSelections = new List<ToggleButton>();

			// At least one paint color is needed, because paintSelections[0] after the loop throws
			// ArgumentOutOfRangeException on an empty list.
			foreach(PaintColorConfig paint in PaintColorConfig.AvailablePaintColors)
			{
				GameObject me = (GameObject)Instantiate(Resources.Load("UIPrefabs/PaintColorToggleButton", typeof(GameObject)), new Vector3(0,0,0), Quaternion.identity);
				me.transform.parent = paintSelectionGroup.transform;
				
				PaintColorToggleButton paintButton = me.GetComponent(typeof(PaintColorToggleButton)) as PaintColorToggleButton;
				paintButton.Config = paint;
				paintButton._SpriteRenderer.color = paint.color;
				
				paintSelections.Add(paintButton);
				me.name = paint.ID + " Toggle Button";
				
				paintButton.OnChanged += onToggleButtonChanged;
			}
			
			//Force first selection
			paintSelections[0].ForceSelection();
			paintSelections[0].SetFocus();
			// The group gets its button array only after the first button has been forced on and
			// focused.
			paintSelectionGroup.ToggleButtons = paintSelections.ToArray();
			
			positionPaintButtons();
			
		}
		
		private void positionPaintButtons()
		{
			int numCols = 3;
			int groupCounter = 0;
			int colCounter = -1;
			float padding = 0.1f;
			
			for(int i=0; i<paintSelections.Count; i++)
			{
				// Unlike the accessory layout, row 0 is the first row; colCounter again yields
				// columns -1, 0, 1.
				if(i > 0 && i % numCols == 0)
				{
					groupCounter++;
					colCounter = -1;
				}
				
				float halfWidth = paintSelections[i]._SpriteRenderer.sprite.bounds.size.x * paintSelections[i].transform.localScale.x;			
				float halfHeight = paintSelections[i]._SpriteRenderer.sprite.bounds.size.y * paintSelections[i].transform.localScale.y;
				
				// Example: a 1 x 1 sprite at scale 1 gives x = -1.1, 0, 1.1, with the second row
				// at y = -1.1.
				paintSelections[i].transform.localPosition = new Vector3(colCounter * (halfWidth + padding), groupCounter * -(halfHeight + padding),0);
				colCounter++;			
			}
		}
		
		//--------------------------------------------------
		//  Events
		//--------------------------------------------------
		
		private void onToggleButtonChanged(ToggleButton t)
		{
			PaintColorToggleButton paint = t as PaintColorToggleButton;		
			// The chosen color goes to the painter, and the alpha slider's plus and minus icons
			// are tinted with it to show the current color.
			proj.gameObject.GetComponent<PaintController>().SetColor(paint.Config.color);
			
			
			(alphaSlider.IncreaseIcon.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = paint.Config.color;
			(alphaSlider.DecreaseIcon.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = paint.Config.color;
			
		}
		
		/// <summary>
		/// Both slider handlers pass the slider's PercentValue straight to the PaintController.
		/// </summary>
		private void onAlphaChanged(InteractableFocusableObject obj)
		{
			(proj.gameObject.GetComponent(typeof(PaintController)) as PaintController).SetAlpha(alphaSlider.PercentValue);
		}
		
		private void onSizeChanged(InteractableFocusableObject obj)
		{
			(proj.gameObject.GetComponent(typeof(PaintController)) as PaintController).SetSize(sizeSlider.PercentValue);
		}
		
		//--------------------------------------------------
		//  Cleanup
		//--------------------------------------------------
		public override void Activate()
		{
			base.Activate();

			// Unsubscribing before subscribing keeps repeated Activate calls from stacking
			// duplicate slider handlers.
			removeButtonListeners();
			
			alphaSlider.OnChanged += onAlphaChanged;
			sizeSlider.OnChanged += onSizeChanged;
			
			// Each activation starts alpha and size back at the midpoint.
			alphaSlider.PercentValue = 0.5f;
			sizeSlider.PercentValue = 0.5f;
			
			//If we're activating, get the paintcontroller (but only if we haven't warmed up)
			if(engineRef != null)
			{
				PaintController pc = (engineRef.CurrentGameState as EditGameState).paintController;
				
				if(pc != null)
				{
					// The renderer is stopped and restarted only on the first Activate after
					// construction or after Dispose; later activations leave it running.
					if(!HasStartedPainting)
					{
						Debug.LogWarning("Starting paint renderer");
						pc.StopPaintRenderer();
						pc.StartPaintRenderer();
						HasStartedPainting = true;
					}
				}
				
			}
		}

		public override void Dispose ()
		{
			Debug.LogWarning("Dispose on PaintPanel");
			removeButtonListeners();

			
			//If we have a paint controller, shut down the renderer
			if(engineRef != null && engineRef.CurrentGameState != null)
			{
				PaintController pc = (engineRef.CurrentGameState as EditGameState).paintController;
			
				if(pc != null)
				{	
					Debug.LogWarning("Stopping paint renderer");
					pc.StopPaintRenderer();	
					// Clearing the flag lets the next Activate restart the renderer.
					HasStartedPainting = false;
				}
			}
			
			base.Dispose ();
		}	
		
		protected void removeButtonListeners()
		{
			// The null checks let this run safely from Dispose even when a slider reference was
			// never set.
			if(alphaSlider != null)
			{
				alphaSlider.OnChanged -= onAlphaChanged;
			}
			if(sizeSlider != null)
			{
				sizeSlider.OnChanged -= onSizeChanged;
			}
		}
	}
}
