/*
 * Makes a draggable scroll area. Initialize ensures a BoxCollider2D, a ScrollContent child and a
 * Slider child, creating the missing ones, and subscribes OnScroll to the slider's OnChanged.
 * While a press is held, Update turns pointer movement into slider percent changes; the slider
 * event then calls OnScroll, which places every content child relative to its recorded original
 * position. Once a drag moves the slider by more than the dampener, the box's children are cleared
 * from UIManager's active items so buttons under the finger do not fire.
 */
using System;
using UnityEngine;

namespace BlankFramework
{
	public class ScrollBox : InteractableFocusableObject
	{
		[SerializeField]
		protected ScrollContent content=null;
		
		/// <summary>
		/// Setting content marks both it and this box dirty for a redraw.
		/// </summary>
		public ScrollContent Content
		{
			get{return content;}
			set{
				content = value;
				content.DirtyFlag = true;
				DirtyFlag = true;
			}
		}
		
		[SerializeField]
		protected Slider scrollBar=null;
		
		/// <summary>
		/// Assigning a slider forces vertical mode and resets it to the start (0 percent).
		/// </summary>
		public Slider ScrollBar
		{
			get{return scrollBar;}
			set{
				scrollBar = value;
				scrollBar.Mode = SlideMode.Vertical;
				scrollBar.PercentValue = 0;
				scrollBar.DirtyFlag = true;
				DirtyFlag = true;
			}
		}
		
		[SerializeField]
		public bool Disabled
		{
			get{return disabled;}
			// Focus is dropped before the state changes, and the value is forwarded to the scroll
			// bar, which must already be assigned.
			set
			{
				RemoveFocus();
				disabled = value;
				ScrollBar.Disabled = disabled;
				DirtyFlag = true;
			}
		}
		
		protected bool Dragging = false;
		protected Vector3 PreviousMousePosition;
		public bool ReverseScrollDirection = false;
		
		/// <summary>
		/// Pixels-to-percent factor: at 0.005 a 200-pixel drag spans the whole range. It is also
		/// the change threshold for clearing active items.
		/// </summary>
		[Range(0.0000001f, 1)]
		public float ScrollDampener = 0.005f;
		
		/// <summary>
		/// Extra shift on y, scaled by the scroll percent, added in both slide modes.
		/// </summary>
		public float YOffset = 0;
		
		public ScrollBox() : base()
		{
			Dragging = false;
		}
		
		protected override void Initialize ()
		{
			base.Initialize();
			
			if(gameObject.GetComponent<BoxCollider2D>() == null)
			{
				gameObject.AddComponent<BoxCollider2D>();
			}
			
			if(gameObject.GetComponentInChildren<ScrollContent>() != null)
			{
				Content = GetComponentInChildren<ScrollContent>();
			}
			else
			{
				GameObject newChild = new GameObject();
				newChild.AddComponent<ScrollContent>();
				newChild.name = "Scroll Content";
				AddChild(newChild);
				Content = newChild.GetComponent<ScrollContent>();
			}
			
			Content.ScrollBoxParent = this;
			
			if(gameObject.GetComponentInChildren<Slider>() != null)
			{
				ScrollBar = GetComponentInChildren<Slider>();
			}
			else
				{
				GameObject newChild = GameObject.Instantiate(Resources.Load("UIPrefabs/ScrollBar"), transform.position, transform.rotation) as GameObject;
				newChild.name = "ScrollBar";
				AddChild(newChild);
				ScrollBar = newChild.GetComponent<ScrollBar>();
			}
			
			ScrollBar.OnChanged += OnScroll;
		}
		
		/// <summary>
		/// On a device the first touch is tracked; with no touches the object's position stands in.
		/// Dragging 40 pixels up at 0.005 adds 0.2 to the percent, clamped to 0..1, and 0.2 exceeds
		/// the threshold, so active items are cleared.
		/// </summary>
		public override void Update()
		{
			base.Update();
			
			if(Dragging)
			{
				Vector3 mousepos;
				
				if(!Application.isEditor)
				{
					if(Input.touchCount > 0)
					{
						Touch touch = Input.GetTouch(0);
						mousepos = new Vector3(touch.position.x, touch.position.y, 0);
					}
					else
					{
						mousepos = transform.position;
					}
				}
				else
				{
					mousepos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
				}
				
				Vector3 offset = mousepos - PreviousMousePosition;
				
				//keep track of the previous percentValue
				float percentValue = ScrollBar.PercentValue;
				float ppercentValue = percentValue;
				//increment the percentValue based on the mouse movement
				float coord = (ScrollBar.Mode != SlideMode.Vertical ? offset.x : offset.y);
				percentValue = Mathf.Clamp01(percentValue + (coord*ScrollDampener));
				//set the scroll bar value according to the percentValue
				
				ScrollBar.PercentValue = percentValue;
				
				//if the percent value has changes enough
				//clear all the events on the currentlyActiveItems so that the buttons don't still get pressed after scrolling
				if(Mathf.Abs(ScrollBar.PercentValue - ppercentValue) > ScrollDampener)
				{
					UIManager.Instance.RemoveChildrenFromActiveItems(this);
				}
				
				//track the previous mouse position
				PreviousMousePosition = mousepos;
			}
		}
		
		/// <summary>
		/// Records the press point so the first drag offset is measured from it.
		/// </summary>
		public override void OnDown()
		{
			base.OnDown();
			
			Dragging = true;
			
			if(!Application.isEditor)
			{
				if(Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					PreviousMousePosition = new Vector3(touch.position.x, touch.position.y, 0);
				}
				else
				{
					PreviousMousePosition = transform.position;
				}
			}
			else
			{
				PreviousMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			}
			
		}
		
		public override void OnUp(bool over)
		{
			base.OnUp(over);
			Dragging = false;
		}
	
		/// <summary>
		/// Children move from OriginalPosition by ChildExtents times the percent. With vertical
		/// mode, ChildExtents.y = -3, percent 0.5 and original y 2, the child goes to 2 - (-1.5) =
		/// 3.5, plus YOffset * 0.5. Reversing negates the whole sum, original position included.
		/// Every child needs a ScrollContentChild, which ScrollContent adds.
		/// </summary>
		protected void OnScroll(InteractableFocusableObject obj)
		{
			float scrollValue = ScrollBar == null ? 0 : ScrollBar.PercentValue;
			
			if(Content != null)
			{
				
				Vector3 scrollOffset = Content.ChildExtents;
				scrollOffset *= scrollValue;
				
				int reverseInt = ReverseScrollDirection ? -1 : 1;
				
				foreach(Transform child in Content.transform)
				{
					ScrollContentChild scchild = child.gameObject.GetComponent<ScrollContentChild>();
					
					//set its position dependening on the ScrollMode
					child.localPosition = new Vector3(				
						ScrollBar.Mode == SlideMode.Vertical 
						? scchild.OriginalPosition.x
							: ((scchild.OriginalPosition.x - scrollOffset.x) * reverseInt), 
						ScrollBar.Mode == SlideMode.Vertical 
						? ((scchild.OriginalPosition.y - scrollOffset.y) * reverseInt) + (YOffset*scrollValue)
							: scchild.OriginalPosition.y + (YOffset*scrollValue), 
						scchild.OriginalPosition.z);
				}
			}
		}
		
		/// <summary>
		/// Linear remap clamped to the new range: Map(5, 0, 10, 0, 100) gives 50 and Map(15, 0, 10,
		/// 0, 100) gives 100.
		/// </summary>
		protected float Map(float val, float omin, float omax, float nmin, float nmax)
		{
			return Mathf.Clamp(nmin+((nmax-nmin)*((val - omin)/(omax - omin))), nmin, nmax);
		}
	}
}
