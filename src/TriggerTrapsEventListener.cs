/// <summary>
/// Passes the event's warrior and path to TrapController.TriggerTraps; the cast throws for any
/// other event type.
/// </summary>
public class TriggerTrapsEventListener : IEventListener
{
	private readonly TrapController _trapController;

	public TriggerTrapsEventListener(TrapController trapController)
	{
		_trapController = trapController;
	}

	public bool HandleEvent(IEvent evt)
	{
		var trapsEvent = (TriggerTrapsEvent)evt;
		_trapController.TriggerTraps(trapsEvent.Warrior, trapsEvent.Path);
		return true;
	}
}
