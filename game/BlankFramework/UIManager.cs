/*
 * Turns the pointer into UI events each frame. The pointer is read through the camera on the object
 * tagged "GUICamera"; the object under it is the topmost active, enabled-collider
 * InteractableFocusableObject that is not disabled (highest sortingOrder first, then the one nearest
 * the camera). It gets OnOver when the pointer comes onto it and OnExit when it leaves, OnDown on a
 * press (it then joins ActiveItems) and, on the release, every active item gets OnUp(over), over
 * telling whether the pointer is still on that item. A release over the pressed item is a click: it
 * plays the item's SoundToPlay unless its DisableSoundEffect is set (Button sets it inside its click
 * buffer). RemoveChildrenFromActiveItems hands a press from the items inside a parent to the parent
 * itself (their press bubbled up to it), so a ScrollBox drag ends without clicking its buttons.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework
{
	/// <summary>
	/// Behaviour that sends the pointer's events to the UI elements
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public static UIManager Instance { get; private set; }

		/// <summary>
		/// The elements pressed by the pointer, waiting for its release
		/// </summary>
		protected List<InteractableFocusableObject> ActiveItems = new List<InteractableFocusableObject>();

		/// <summary>
		/// Parents that took a press over from their children; they get the release but no click
		/// </summary>
		protected List<InteractableFocusableObject> HandedOverItems = new List<InteractableFocusableObject>();

		/// <summary>
		/// The element the pointer is over
		/// </summary>
		protected InteractableFocusableObject OverItem;

		protected Camera guiCamRef;

		public void Awake()
		{
			Instance = this;
		}

		public void Update()
		{
			//find the gui camera again whenever it is gone
			if (guiCamRef == null)
			{
				GameObject guiCam = GameObject.FindGameObjectWithTag("GUICamera");
				guiCamRef = guiCam != null ? guiCam.GetComponent<Camera>() : null;
				if (guiCamRef == null)
					return;
			}

			Vector3 point = guiCamRef.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			InteractableFocusableObject hit = FindTopmost(point);

			//roll over and out
			if (hit != OverItem)
			{
				if (OverItem != null)
					OverItem.OnExit();

				OverItem = hit;

				if (OverItem != null)
					OverItem.OnOver();
			}

			//press
			if (Input.GetMouseButtonDown(0) && hit != null)
			{
				if (!ActiveItems.Contains(hit))
					ActiveItems.Add(hit);

				hit.OnDown();
			}

			//release
			if (Input.GetMouseButtonUp(0))
			{
				List<InteractableFocusableObject> pressed = new List<InteractableFocusableObject>(ActiveItems);
				List<InteractableFocusableObject> handedOver = new List<InteractableFocusableObject>(HandedOverItems);
				ActiveItems.Clear();
				HandedOverItems.Clear();

				foreach (InteractableFocusableObject item in pressed)
				{
					if (item == null)
						continue;

					bool over = IsUnder(item, point);
					bool enabled = !item.Disabled;
					item.OnUp(over);

					//a click on an enabled element sounds (even if its handler disables it), unless the
					//element turned its sound off (as Button does inside its click buffer)
					if (over && enabled && !item.DisableSoundEffect && SoundManager.Instance != null)
					{
						SoundManager.Instance.PlaySound(item.SoundToPlay);
					}
				}

				foreach (InteractableFocusableObject item in handedOver)
				{
					if (item != null)
						item.OnUp(IsUnder(item, point));
				}
			}
		}

		/// <summary>
		/// Drops the pressed elements inside the parent, so their release does not click them; the
		/// parent, which their press bubbled up to, gets the release instead
		/// </summary>
		public void RemoveChildrenFromActiveItems(InteractableFocusableObject parent)
		{
			if (parent == null)
				return;

			int removed = ActiveItems.RemoveAll(item => item != null && item != parent && IsInside(item.transform, parent.transform));

			if (removed > 0 && !ActiveItems.Contains(parent) && !HandedOverItems.Contains(parent))
				HandedOverItems.Add(parent);
		}

		/// <summary>
		/// The topmost element under a world point of the gui camera: highest sorting order, then nearest the camera
		/// </summary>
		protected InteractableFocusableObject FindTopmost(Vector3 point)
		{
			InteractableFocusableObject top = null;
			int topOrder = 0;
			float topDepth = 0;

			foreach (InteractableFocusableObject obj in FindObjectsOfType<InteractableFocusableObject>())
			{
				if (obj.Disabled || !IsUnder(obj, point))
					continue;

				SpriteRenderer r = obj.GetComponent<SpriteRenderer>();
				int order = r != null ? r.sortingOrder : 0;
				float depth = guiCamRef.transform.InverseTransformPoint(obj.transform.position).z;

				if (top == null || order > topOrder || (order == topOrder && depth < topDepth))
				{
					top = obj;
					topOrder = order;
					topDepth = depth;
				}
			}

			return top;
		}

		/// <summary>
		/// Whether a world point lies on the element's enabled 2D box collider
		/// </summary>
		protected bool IsUnder(InteractableFocusableObject obj, Vector3 point)
		{
			BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
			return box != null && box.enabled && box.OverlapPoint(point);
		}

		protected bool IsInside(Transform t, Transform parent)
		{
			for (t = t.parent; t != null; t = t.parent)
			{
				if (t == parent)
					return true;
			}

			return false;
		}
	}
}
