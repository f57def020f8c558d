/*
 * Helpers that create Texture2D objects, either by copying a RenderTexture's pixels or as a
 * one-pixel texture set to a color.
 */
using UnityEngine;

namespace BlankFramework
{
    public class ImageUtil
    {

        public static Texture2D ConvertToTexture2D(RenderTexture rt){
            Texture2D tex = new Texture2D(rt.width, rt.height);

            RenderTexture old = RenderTexture.active;
            // ReadPixels reads from the active render texture, so rt is made active and the
            // previous one restored afterwards.
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
            tex.Apply();
            RenderTexture.active = old;

            return tex; 
        }

        public static Texture2D GetColorTexture(Color c)
        {
            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(1, 1, c);
            tex.Apply();

            return tex;
        }

    }
}
