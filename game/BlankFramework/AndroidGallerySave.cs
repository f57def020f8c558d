/*
 * Saves images to the device gallery through an Android Java plugin. Start looks up the plugin's
 * shared instance once, outside the editor, and keeps it in a static field that every later call
 * to SaveImageToGalleryByPath relies on.
 */
using UnityEngine;

namespace BlankFramework
{
	public class AndroidGallerySave : MonoBehaviour
	{
		static AndroidJavaClass pluginInstance;
		static AndroidJavaObject androidPlugin;
		
		// Use this for initialization
        void Start()
        {

            if (Application.isEditor == false)
            {
                AndroidJNI.AttachCurrentThread();
                // The using block releases only the class wrapper; the instance returned by its
                // static Instance method stays in androidPlugin.
                using (pluginInstance = new AndroidJavaClass("com.androidplugin.savetocam.ImageSaver"))
                {
                    androidPlugin = pluginInstance.CallStatic<AndroidJavaObject>("Instance");
                }
            }			
		}
		
		public static void SaveImageToGalleryByPath(string path){
			Debug.Log(" Calling out to plugin");
			// Start must have run on a device first, because in the editor androidPlugin is never
			// assigned.
			androidPlugin.Call("SaveImageToGallery", path);
		}
	}
}
