/*
 * Event naming a conversation to start and a callback for when it ends; TriggerSystem uses the
 * callback to resume its remaining actions.
 */
using System;

public class StartConversationEvent : IEvent
{
	public string ConversationId { get; private set; }
	public Action OnEnded { get; private set; }

	public StartConversationEvent(string conversationId, Action onEnded)
	{
		ConversationId = conversationId;
		OnEnded = onEnded;
	}

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}
