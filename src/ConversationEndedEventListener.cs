using System;

// Runs the callback the conversation was started with, once it has ended.
public class ConversationEndedEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		var conversationEndedEvent = evt as ConversationEndedEvent;
		if(conversationEndedEvent == null)
		{
			throw new NullReferenceException(string.Format("Conversation ended event was null"));
		}
		if(conversationEndedEvent.OnEnded != null)
		{
			conversationEndedEvent.OnEnded();
		}
		return true;
	}
}
