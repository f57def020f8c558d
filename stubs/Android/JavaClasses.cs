// Plain stand-ins for the Java classes the game reaches through AndroidJavaClass/AndroidJavaObject:
// the gallery plugin com.androidplugin.savetocam.ImageSaver, com.unity3d.player.UnityPlayer and its
// activity, and android.content.Intent. An activity that the game starts stays in front until the
// device's back key closes it; the referral store then calls the game back. Method names are the Java ones.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine.AndroidStandIns
{
	class ImageSaver
	{
		static ImageSaver instance;
		public static ImageSaver Instance() { return instance ?? (instance = new ImageSaver()); }

		// copies the image into DeviceGallery beside the persistent data folder, then answers the
		// "OptionScreen" object on a later frame, as UnitySendMessage does
		public void SaveImageToGallery(string path)
		{
			string answer = "SUCCESS";
			try
			{
				var data = Application.persistentDataPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				var gallery = Path.Combine(Path.GetDirectoryName(data), "DeviceGallery");
				Directory.CreateDirectory(gallery);
				File.Copy(path, Path.Combine(gallery, Path.GetFileName(path)), true);
			}
			catch (Exception e) { answer = e.Message; }
			UnitySendMessage.Later("OptionScreen", "OnImageSaveSuccess", answer);
		}
	}

	// delivers messages from the "Java side" on the next frame, then removes itself
	class UnitySendMessage : MonoBehaviour
	{
		public static void Later(string objectName, string method, string message)
		{
			var runner = new GameObject("UnitySendMessage").AddComponent<UnitySendMessage>();
			runner.StartCoroutine(runner.Deliver(objectName, method, message));
		}

		IEnumerator Deliver(string objectName, string method, string message)
		{
			yield return null;
			var target = GameObject.Find(objectName);
			if (target != null) target.SendMessage(method, message);
			Destroy(gameObject);
		}
	}

	class UnityPlayer
	{
		public static readonly Activity currentActivity = new Activity();
	}

	class Activity
	{
		internal static Intent front; // the activity started last, in front of the game

		public void startActivity(AndroidJavaObject intent)
		{
			front = (Intent)intent.instance;
			EngineHost.Print("[activity] " + front.component);
		}

		// the device's back key closes the activity in front, if any; the referral store's Java side then
		// sends "ReferralClosed" to the "Analytics" object, as UnitySendMessage does
		internal static bool Back()
		{
			if (front == null) return false;
			if (front.component == "com.mobilenetwork.referralstore.DMNReferralStoreActivity")
				UnitySendMessage.Later("Analytics", "ReferralClosed", "");
			front = null;
			return true;
		}
	}

	class Intent
	{
		public readonly string component;
		public Intent(AndroidJavaObject context, AndroidJavaClass cls) { component = cls.className; }
	}
}
