/*
 * Forwards app lifecycle and game events to the shared DMOAnalytics instance, passing itself in at
 * initialization. The init methods take their arguments packed in a string array, and the logging
 * methods unpack an EventContext into its event name and context.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.DMOAnalytics;
using BlankFramework;

public class DMOAnalyticsWrapper : MonoBehaviour
{
	public void InitWithAnalyticsKeySecret(string[] keysecret)
	{
		Debug.Log("Initialized analytics");
		// Expects at least two elements, with the key at index 0 and the secret at index 1; a
		// shorter array throws before the library is initialized.
		DMOAnalytics.SharedAnalytics.initWithAnalyticsKeySerect(this, keysecret[0], keysecret[1]);
	}
	
	public void InitWithAnalyticsKeySecretAppInfo(string[] ksbv)
	{
		Debug.Log("Initialized analytics");
		DMOAnalytics.SharedAnalytics.initWithAnalyticsKeySecretAppInfo(this, ksbv[0], ksbv[1], ksbv[2], ksbv[3]);
	}
	
	private void LogAppStart()
	{
		DMOAnalytics.SharedAnalytics.LogAppStart();
	}
	
	private void LogAppPause(bool paused)
	{
		// True is logged as the app going to the background, and false as it returning to the
		// foreground.
		if(paused)
		{
			DMOAnalytics.SharedAnalytics.LogAppBackground();
		}
		else
		{
			DMOAnalytics.SharedAnalytics.LogAppForeground();
		}
	}

	public void LogGameAction(CyteraAnalytics.EventContext context)
    {
        //Very intentionally calling with 'Game Action'
		DMOAnalytics.SharedAnalytics.LogGameAction(context.context);
    }

    public void LogEventWithContext(CyteraAnalytics.EventContext context)
    {
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(context.eventName, context.context);
    }

    public void LogEvent(string eventName)
    {
		DMOAnalytics.SharedAnalytics.LogEvent(eventName);
	}
}
