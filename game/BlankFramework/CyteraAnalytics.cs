/*
 * Static analytics facade that forwards each call by SendMessage to a scene object tagged
 * "Analytics". It also times named events.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BlankFramework {
public class CyteraAnalytics : object {

	/// <summary>
	/// Event name plus string key/value pairs built from alternating arguments.
	/// </summary>
	public struct EventContext {
		public string eventName;
		public Dictionary<string, object> context;

		public EventContext(string name, params string[] args) {
			this.eventName = name;
			// With an odd count the error is logged and the last key is dropped. For example,
			// ("a","1","b") yields only a = "1".
			if (args.Length % 2 != 0) {
				Debug.LogError("EventContext args not a multiple of 2! key, value required");
			}
			this.context = new Dictionary<string, object>();
			for (int i = 0; i + 1 < args.Length; i += 2) {
				// A repeated key keeps its later value.
				this.context[args[i]] = args[i+1];
			}

		}
	}

	private static GameObject _target;
	/// <summary>
	/// Found lazily and cached. While no tagged object exists, each access logs an error and
	/// returns null.
	/// </summary>
	protected static GameObject Target {
		get {
			if (_target == null) {
				_target = GameObject.FindGameObjectWithTag("Analytics");
				if (_target == null) {
					Debug.LogError("NO ANALYTICS WRAPPER FOUND IN SCENE.  Please add DMOAnalyticsWrapper");
				}
			}
			
			return _target;
		}
	}
	
	
	/// <summary>
	/// Maps an event ID to the Time.time at which it started.
	/// </summary>
	protected static Dictionary<string, float> timeTrack = new Dictionary<string, float>();

	public static void StartTrackTime(string eventID) {
		// Dictionary.Add throws if the ID is already being timed, so call EndTrackTime first.
		timeTrack.Add(eventID, Time.time);
	}

	/// <summary>
	/// Returns elapsed seconds and frees the ID for reuse. For example, a start at 12.0 and an end
	/// at 15.5 return 3.5. An unknown ID returns 0.
	/// </summary>
	public static float EndTrackTime(string eventID) {
		if (timeTrack.ContainsKey(eventID)) {
			float sessionTime = Time.time - timeTrack[eventID];
			timeTrack.Remove(eventID);
			return sessionTime;
		} else {
			return 0;
		}
	}

	public static void InitWithAnalyticsKeySecret(string key, string secret)
	{
		// Both values are packed into one string array, since SendMessage carries a single
		// argument.
		Target.SendMessage("InitWithAnalyticsKeySecret", new string[]{key, secret});
	}

	public static void InitWithAnalyticsKeySecretAppInfo(string key, string secret, string bundleID, string version) 
	{
		Target.SendMessage("InitWithAnalyticsKeySecretAppInfo", new string[]{key, secret, bundleID, version});
	}

	public static void LogAppPause(bool paused)
	{
		Target.SendMessage("LogAppPause", paused);
	}

	public static void LogAppStart()
	{
		Target.SendMessage("LogAppStart");
	}

	public static void LogGameAction(EventContext context)
	{
		Target.SendMessage("LogGameAction", context);
	}

	public static void LogEventWithContext(EventContext context) 
	{
		Target.SendMessage("LogEventWithContext", context);
	}

	public static void LogEvent(string name) 
	{
		Target.SendMessage("LogEvent", name);
	}
	
}

}
