/*
 * Asks the combat listener to queue the given animations, play the queue, or end the move; only
 * queuing reads the animation list, which defaults to null.
 */
using System.Collections.Generic;

public class CombatEvent : IEvent
{
	public CombatEvent(CombatEventEnum combatEventEnum, List<ICombatAnimationParams> animations = null)
	{
		CombatEventEnum = combatEventEnum;
		Animations = animations;
	}

	public CombatEventEnum CombatEventEnum { get; private set; }
	public List<ICombatAnimationParams> Animations { get; private set; }

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}
