/*
 * Passes each analytic event from the event manager to the dispatcher, throws for any other event
 * type, and always reports it as handled.
 */
using System;

public class AnalyticEventListener : IEventListener
{
	private readonly AnalyticEventDispatcher _dispatcher;

	public AnalyticEventListener(AnalyticEventDispatcher dispatcher)
	{
		_dispatcher = dispatcher;
	}

	public bool HandleEvent(IEvent evt)
	{
		var analyticEvent = evt as AnalyticEvent;
		if(analyticEvent == null)
		{
			throw new NullReferenceException(string.Format("Analytic event was null"));
		}
		_dispatcher.Dispatch(analyticEvent);
		return true;
	}
}
