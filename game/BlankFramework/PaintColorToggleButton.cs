/*
 * Toggle button with an overlay that also carries a PaintColorConfig, set in the Inspector or
 * through Config.
 */
using UnityEngine;

namespace BlankFramework{
	public class PaintColorToggleButton:ToggleButtonWithOverlay{
		
		[SerializeField]
		private PaintColorConfig config;
		public PaintColorConfig Config{
			get{
				return config;
			}
			set{
				config = value;
			}
		}
		
	}
}
