/// <summary>
/// Routes each CombatEvent by its kind. QUEUE_ANIMS hands the event's animation list to the
/// animation controller. PLAY_ANIMS notifies the turn controller before playback starts, and
/// END_MOVE tells it the move is over. Every handled event returns true, and any other event type
/// makes the cast throw.
/// </summary>
public class CombatEventListener : IEventListener
{
	private readonly TurnController _turnController;
	private readonly CombatAnimationController _combatAnimationController;

	public CombatEventListener(TurnController turnController, CombatAnimationController combatAnimationController)
	{
		_turnController = turnController;
		_combatAnimationController = combatAnimationController;
	}

	public bool HandleEvent(IEvent evt)
	{
		var combatEvent = (CombatEvent)evt;
		switch (combatEvent.CombatEventEnum)
		{
			case CombatEventEnum.QUEUE_ANIMS:
				_combatAnimationController.QueueAnimations(combatEvent.Animations);
				break;
			case CombatEventEnum.PLAY_ANIMS:
				_turnController.OnPlayAnimations();
				_combatAnimationController.PlayAnimations();
				break;
			case CombatEventEnum.END_MOVE:
				_turnController.OnMoveEnded();
				break;
		}
		return true;
	}
}
