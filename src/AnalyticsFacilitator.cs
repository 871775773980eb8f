using UnityEngine;

/// <summary>
/// The link to an analytics service, which the game's events are reported to.
/// </summary>
public abstract class AnalyticsFacilitator
{
	/// <summary> The facilitator initialised last. </summary>
	public static AnalyticsFacilitator instance { get; private set; }

	public void Initialize(object options)
	{
		instance = this;
	}

	/// <summary> Reports an event with a value (such as the product bought). </summary>
	public abstract void LogEvent(string eventName, string value);
}
