using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework
{
	/// <summary>
	/// Helper functions for UI elements
	/// </summary>
	public static class UIUtils
	{
		/// <summary>
		/// Puts a transform and everything under it on the given layer
		/// </summary>
		public static void ChangeLayersRecursively(this Transform trans, int layer)
		{
			trans.gameObject.layer = layer;

			foreach (Transform child in trans)
			{
				ChangeLayersRecursively(child, layer);
			}
		}

		/// <summary>
		/// Empties a toggle button group (as made from the "Toggle Button Group" prefab) of the buttons it holds
		/// </summary>
		public static void ClearToggleGroup(ToggleButtonGroup group)
		{
			if (group == null)
				return;

			//collect the buttons first, the group's children are not changed while they are walked
			List<GameObject> buttons = new List<GameObject>();
			foreach (Transform child in group.transform)
			{
				if (child.GetComponent<ToggleButton>() != null)
				{
					buttons.Add(child.gameObject);
				}
			}

			//let go of the buttons (and their handlers) before they are destroyed
			group.ToggleButtons = new ToggleButton[0];

			buttons.ForEach(go => Object.Destroy(go));
		}
	}
}
