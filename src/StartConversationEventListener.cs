/*
 * Finds the scene object named ConversationEngine and loads the event's conversation into it,
 * passing the end callback through; other event types throw.
 */
using System;
using UnityEngine;

public class StartConversationEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		var startConversationEvent = evt as StartConversationEvent;
		if(startConversationEvent == null)
		{
			throw new NullReferenceException(string.Format("Conversation event was null"));
		}
		GameObject.Find("ConversationEngine").GetComponent<ConversationEngine>().LoadConversation(startConversationEvent.ConversationId, startConversationEvent.OnEnded);
		return true;
	}
}
