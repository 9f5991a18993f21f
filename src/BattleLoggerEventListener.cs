/*
 * Writes each battle log line to the custom battle log and, prefixed, to the Unity console.
 */
using UnityEngine;

public class BattleLoggerEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		string message = ((BattleLoggerEvent)evt).Message;
		CustomLog.Log(CustomLogType.BATTLE, message);
		Debug.Log("BATTLE: " + message);
		return true;
	}
}
