/// <summary>
/// Hands each MoveWarriorEvent's warrior and destination to the movement controller, which finds
/// the path; the cast throws for any other event type.
/// </summary>
public class MoveWarriorEventListener : IEventListener
{
	private readonly MovementController _movementController;

	public MoveWarriorEventListener(MovementController movementController)
	{
		_movementController = movementController;
	}

	public bool HandleEvent(IEvent evt)
	{
		var moveEvent = (MoveWarriorEvent)evt;
		_movementController.MoveWarrior(moveEvent.Warrior, moveEvent.Destination);
		return true;
	}
}
