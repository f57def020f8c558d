// Plain stand-in for the Cytera DMOAnalytics SDK behind DMOAnalyticsWrapper: the calls the wrapper makes,
// each printed as one line `[analytics] <call> [<event>] key=value ...` through EngineHost.Print.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Cytera.DMOAnalytics
{
	public class DMOAnalytics
	{
		public static DMOAnalytics SharedAnalytics { get; } = new DMOAnalytics();

		static void Print(string call, string eventName, IEnumerable<KeyValuePair<string, object>> context)
		{
			var sb = new StringBuilder("[analytics] ").Append(call);
			if (eventName != null) sb.Append(' ').Append(eventName);
			if (context != null)
				foreach (var kv in context) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
			EngineHost.Print(sb.ToString());
		}

		static KeyValuePair<string, object> KV(string k, object v) { return new KeyValuePair<string, object>(k, v); }

		public void initWithAnalyticsKeySerect(MonoBehaviour host, string key, string secret)
		{
			Print("initWithAnalyticsKeySerect", null, new[] { KV("key", key) });
		}

		public void initWithAnalyticsKeySecretAppInfo(MonoBehaviour host, string key, string secret, string bundleID, string version)
		{
			Print("initWithAnalyticsKeySecretAppInfo", null, new[] { KV("key", key), KV("bundle", bundleID), KV("version", version) });
		}

		public void LogAppStart() { Print("LogAppStart", null, null); }
		public void LogAppBackground() { Print("LogAppBackground", null, null); }
		public void LogAppForeground() { Print("LogAppForeground", null, null); }
		public void LogGameAction(Dictionary<string, object> context) { Print("LogGameAction", null, context); }
		public void LogAnalyticsEventWithContext(string eventName, Dictionary<string, object> context) { Print("LogAnalyticsEventWithContext", eventName, context); }
		public void LogEvent(string eventName) { Print("LogEvent", eventName, null); }
	}
}
