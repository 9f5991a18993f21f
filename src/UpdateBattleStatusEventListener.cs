/// <summary>
/// Handles every event it receives by telling the TurnController to update the battle status, and
/// always returns true.
/// </summary>
public class UpdateBattleStatusEventListener : IEventListener
{
	private readonly TurnController _turnController;

	public UpdateBattleStatusEventListener(TurnController turnController)
	{
		_turnController = turnController;
	}

	public bool HandleEvent(IEvent evt)
	{
		_turnController.UpdateBattleStatus();
		return true;
	}
}
