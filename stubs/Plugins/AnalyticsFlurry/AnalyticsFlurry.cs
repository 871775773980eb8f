// Stand-in for the Flurry analytics link: the events are written to the log instead of being sent.
using UnityEngine;

public class AnalyticsFlurry : AnalyticsFacilitator
{
	public override void LogEvent(string eventName, string value)
	{
		Debug.Log("Flurry: " + eventName + " " + value);
	}
}
