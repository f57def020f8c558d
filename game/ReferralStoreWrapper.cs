/*
 * Launches a native Android referral store activity from Unity over JNI. When the store reports
 * that it has closed, the screen is forced to landscape-left for one frame and then returned to
 * auto-rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this class is used to help open the Referral Store!

public class ReferralStoreWrapper : MonoBehaviour {
	
	protected ScreenOrientation lastOrientation;

	public ReferralStoreWrapper()
	{}

	public void Start()
    {
        Debug.Log("Comscore should be initialized in the view");
    }

	public void OpenReferral() 
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass referralStoreClass = new AndroidJavaClass("com.mobilenetwork.referralstore.DMNReferralStoreActivity");
		// An explicit Intent built from the current activity and the store's class, so
		// startActivity opens that exact screen.
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", activity, referralStoreClass);
		activity.Call("startActivity", intentObject);
		intentObject.Dispose();
		referralStoreClass.Dispose();
		activity.Dispose();
		unityPlayer.Dispose();
	}

	/// <summary>
	/// The string argument is never read.
	/// </summary>
	public void ReferralClosed(string nuthin)
	{
		Debug.Log("Referral Store closed - setting left - UNITY");
		StartCoroutine(ResetScreen());
	}
	
	IEnumerator ResetScreen()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Waiting one frame lets the landscape-left setting take effect before rotation is freed
		// again.
		yield return null;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
