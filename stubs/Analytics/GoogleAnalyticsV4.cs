// Stand-in for the Google Analytics plugin (the type of SaveNLoader.googleAnalytics). No network:
// events are written to Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log(string.Format("Analytics event: {0} / {1} / {2} / {3}", eventCategory, eventAction, eventLabel, value));
	}
}
