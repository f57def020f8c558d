// Plain stand-in for Unity's engine: Time (a fixed 1/30 s step a frame) and Screen (1024 x 768; setting the orientation is printed).
namespace UnityEngine
{
	public static class Time
	{
		internal static int frame;
		internal static double exactTime { get { return frame / 30.0; } }
		public static float time { get { return (float)exactTime; } }
		public static float deltaTime { get { return 1f / 30f; } }
		public static float realtimeSinceStartup { get { return (float)exactTime; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		// what the device would do: printed as "[orientation] ..."
		public static ScreenOrientation orientation { set { EngineHost.Print("[orientation] " + value); } }
	}
}
