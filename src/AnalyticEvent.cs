/*
 * An event that carries an analytics type and string parameters. GetName returns the full type
 * name, the same key Bootstrap uses to register the analytics listener.
 */
using System.Collections.Generic;

public class AnalyticEvent : IEvent 
{
	public AnalyticEvent(AnalyticEnum analyticType, Dictionary<string, string> eventParams)
	{
		EventType = analyticType;
		EventParams = eventParams;
	}
	
	public AnalyticEnum EventType { get; private set; }
	
	public Dictionary<string, string> EventParams { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}
