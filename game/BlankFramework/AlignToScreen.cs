/*
 * Pins this object to the GUI camera's view at an edge, corner or centre. Update places it once
 * after Start, then again only when either alignment field differs from the values it last used.
 */
using UnityEngine;
using BlankFramework;

namespace BlankFramework {
public class AlignToScreen : MonoBehaviour
{
	public Camera GUICamera;
	public Horizontal HorizontalAlignment = Horizontal.Center;
	public Vertical VerticalAlignment = Vertical.Center;

	private Horizontal LastHorizontalAlignment = Horizontal.Center;
	private Vertical LastVerticalAlignment = Vertical.Center;

	private bool LayoutAgain = true;


	public void Start()
	{	
		GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		LayoutAgain = true;
	}

	public void Update()
	{
		if (GUICamera != null)
		{
			if (LayoutAgain)
			{
				// Viewport anchor: Left and Bottom map to 0, Center to 0.5, Right and Top to 1.
				float XAlign = HorizontalAlignment == Horizontal.Left ? 0.0f : HorizontalAlignment == Horizontal.Center ? 0.5f : 1.0f;
				float YAlign = VerticalAlignment == Vertical.Bottom ? 0.0f : VerticalAlignment == Vertical.Center ? 0.5f : 1.0f;
				// Size comes from the collider, else the renderer. With neither, an empty Bounds
				// has zero extents, so the pivot lands exactly on the anchor.
				Bounds b = collider != null ? collider.bounds : renderer != null ? renderer.bounds : new Bounds();

				// Shifts inward by half the size so the object's edge meets the screen edge. For
				// example, Left with extents.x 2 moves it 2 units right.
				float XOffset = HorizontalAlignment == Horizontal.Left ? b.extents.x : 
						HorizontalAlignment == Horizontal.Center ? 0 : -b.extents.x;

				float YOffset = VerticalAlignment == Vertical.Bottom ? b.extents.y : 
						VerticalAlignment == Vertical.Center ? 0 : -b.extents.y;

				Vector3 v = GUICamera.ViewportToWorldPoint(new Vector3(XAlign, YAlign, 0));
				
				v.x += XOffset;
				v.y += YOffset;
				v.z = 0;

				transform.position = v;

				LastHorizontalAlignment = HorizontalAlignment;
				LastVerticalAlignment = VerticalAlignment;
			}

			// Right after a layout both pairs match, so this is false until an alignment field is
			// changed.
			LayoutAgain = (HorizontalAlignment != LastHorizontalAlignment || VerticalAlignment != LastVerticalAlignment);
		}
	}
}

}
