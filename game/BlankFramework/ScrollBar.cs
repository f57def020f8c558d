/*
 * Slider whose constructor sets Bubbles to false; all other behavior comes from Slider.
 */
using UnityEngine;

namespace BlankFramework
{
    public class ScrollBar : Slider
    {
        //--------------------------------------------------
		//  Constructor
		//--------------------------------------------------
        public ScrollBar () : base ()
		{
			Bubbles = false;
		}
    }
}//namespace
