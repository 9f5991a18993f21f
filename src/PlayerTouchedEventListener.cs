/// <summary>
/// Forwards a touch to the turn controller only while it accepts touches, clearing grid highlights
/// first so the new selection draws on a clean floor.
/// </summary>
public class PlayerTouchedEventListener : IEventListener
{
	private readonly TurnController _turnController;
	private readonly GridView _gridView;

	public PlayerTouchedEventListener(TurnController turnController, GridView gridView)
	{
		_turnController = turnController;
		_gridView = gridView;
	}

	public bool HandleEvent(IEvent evt)
	{
		if (_turnController.CanTouch)
		{
			_gridView.floorContainerView.ResetHighlights();
			_turnController.OnPlayerTouched(((PlayerTouchedEvent)evt).WarriorView);
		}
		// The event counts as handled even when it was ignored.
		return true;
	}
}
