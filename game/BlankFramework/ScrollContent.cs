/*
 * Measures how far its children reach past its own collider, giving ScrollBox its scroll distance.
 * It tags each child with a ScrollContentChild and writes the collider's rectangle into the
 * material of every descendant as "_Bounds". ScrollContentChild remembers the local position
 * scrolling is measured from. It also toggles the Disabled flag of its InteractableFocusableObject
 * depending on whether it lies outside the container.
 */
using System;
using UnityEngine;

namespace BlankFramework
{
	public class ScrollContent : UIObject
	{
		public ScrollBox	ScrollBoxParent = null;
		
		public Vector3 ChildExtents { get; private set; }
		
		public ScrollContent()
		:base()
		{
		}
		
		protected override void Initialize ()
		{
			ChildExtents = Vector3.zero;
			
			// Index 0 tracks the leftmost x and topmost y, index 1 the rightmost x and lowest y,
			// each with the half size of the child that set it.
			Vector3[] maxes = new Vector3[2] {Vector3.zero, Vector3.zero};
			Vector3[] maxesBounds = new Vector3[2] {Vector3.zero, Vector3.zero};
			
			bool first = true;
			
			foreach(Transform child in this.transform)
			{
				if(child.gameObject.GetComponent<ScrollContentChild>() == null) {child.gameObject.AddComponent<ScrollContentChild>();}
				child.gameObject.GetComponent<ScrollContentChild>().ScrollContentParent = this;
				
				// The first child seeds both extremes. With no children all stay zero and the
				// extents fall back to the collider's own half sizes.
				if(first)
				{
					maxes[0] = maxes[1] = child.position;
					maxesBounds[0] = maxesBounds[1] = child.renderer.bounds.extents;
					
					first = false;
					
					continue;
				}
				
				if(child.position.x < maxes[0].x) 
				{
					maxes[0].x = child.position.x;
					maxesBounds[0].x = child.renderer.bounds.extents.x;
				}
				if(child.position.y > maxes[0].y) 
				{
					maxes[0].y = child.position.y;
					maxesBounds[0].y = child.renderer.bounds.extents.y;
				}
				
				if(child.position.x > maxes[1].x) 
				{
					maxes[1].x = child.position.x;
					maxesBounds[1].x = child.renderer.bounds.extents.x;
				}
				if(child.position.y < maxes[1].y) 
				{
					maxes[1].y = child.position.y;
					maxesBounds[1].y = child.renderer.bounds.extents.y;
				}
			}
			
			// Children at x -4 and 4 with half-width 1 in a collider of half-width 3 give (5 -
			// (-5)) - 3 = 7; the Max keeps at least the collider half-width.
			float childExtentX = ((maxes[1].x + maxesBounds[1].x) - (maxes[0].x - maxesBounds[0].x)) - this.collider.bounds.extents.x;
			childExtentX = Math.Max(childExtentX, this.collider.bounds.extents.x);
			
			// Children at y 4 and -4 with half-height 1 and collider half-height 3 give -5 - 5 + 3
			// = -7. The Min keeps it at most the half-height, so the value is negative and
			// OnScroll's subtraction moves children upward.
			float childExtentY = (maxes[1].y - maxesBounds[1].y) - (maxes[0].y + maxesBounds[0].y) + (this.collider.bounds.extents.y);
			childExtentY = Math.Min(childExtentY, this.collider.bounds.extents.y);
			
			ChildExtents = new Vector3(childExtentX, childExtentY, 0);
			
			// Packed as left, top, right and bottom of the collider in world space.
			Vector4 bounds = new Vector4(this.collider.bounds.center.x - this.collider.bounds.extents.x, this.collider.bounds.center.y + this.collider.bounds.extents.y, this.collider.bounds.center.x + this.collider.bounds.extents.x, this.collider.bounds.center.y - this.collider.bounds.extents.y);
			
			SetClipRect(this.transform, bounds);
		}
		
		/// <summary>
		/// Recurses through all descendants, so each one must have a renderer and a material.
		/// </summary>
		protected void SetClipRect(Transform ptransform, Vector4 bounds)
		{
			foreach(Transform child in ptransform)
			{
				child.renderer.material.SetVector("_Bounds", bounds);
				SetClipRect(child, bounds);
			}
			
			DirtyFlag = true;
		}
	}
	
	public class ScrollContentChild : MonoBehaviour
	{
		public ScrollContent ScrollContentParent=null;
		
		public Vector3 OriginalPosition 
		{
			get; 
			set;
		}
		
		public ScrollContentChild() : base(){}
	
		/// <summary>
		/// Both Awake and Start record the position, so the value kept is the one at Start; if
		/// layout moves the child later, ResetOriginalPosition must be called again.
		/// </summary>
		public void Awake()
		{
			Initialize ();
		}
		public void Start()
		{
			Initialize ();
		}
		
		/// <summary>
		/// Each frame, the centre is moved into the ScrollBox's local space and compared with the
		/// container collider's half sizes. Interaction is disabled only when the child lies
		/// entirely outside on some side and is re-enabled otherwise.
		/// </summary>
		public void Update()
		{
			if(ScrollContentParent != null && ScrollContentParent.ScrollBoxParent != null)
			{
				Bounds bounds = renderer.bounds;
				
				Bounds pbounds = ScrollContentParent.collider.bounds;
				
				Vector3 center = ScrollContentParent.ScrollBoxParent.transform.InverseTransformPoint(bounds.center);
				
				if(	center.x - bounds.extents.x > pbounds.extents.x ||
					center.x + bounds.extents.x < -pbounds.extents.x ||
					center.y - bounds.extents.y > pbounds.extents.y ||
					center.y + bounds.extents.y < -pbounds.extents.y)
				{
					if(gameObject.GetComponent<InteractableFocusableObject>() != null)
					{
						gameObject.GetComponent<InteractableFocusableObject>().Disabled = true;
					}
				}
				else
				{
					if(gameObject.GetComponent<InteractableFocusableObject>() != null)
					{
						gameObject.GetComponent<InteractableFocusableObject>().Disabled = false;
					}
				}
			}
		}
		
		protected void Initialize()
		{
			ResetOriginalPosition();
		}
		
		public void ResetOriginalPosition()
		{
			OriginalPosition = transform.localPosition;
		}
		
		/// <summary>
		/// Same clamped linear remap as ScrollBox.Map.
		/// </summary>
		protected float Map(float val, float omin, float omax, float nmin, float nmax)
		{
			return Mathf.Clamp(nmin+((nmax-nmin)*((val - omin)/(omax - omin))), nmin, nmax);
		}
	}
}
