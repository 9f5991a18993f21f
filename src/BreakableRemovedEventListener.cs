public class BreakableRemovedEventListener : IEventListener
{
	private readonly BattleUIView _battleUIView;
	private readonly GridView _gridView;

	public BreakableRemovedEventListener(BattleUIView battleUIView, GridView gridView)
	{
		_battleUIView = battleUIView;
		_gridView = gridView;
	}

	public bool HandleEvent(IEvent evt)
	{
		// The tile is freed and the broken crate drops a random buff, if the bar has room.
		BreakableTileView breakable = ((BreakableRemovedEvent)evt).Breakable;
		_gridView.RemoveBreakable(breakable);
		_battleUIView.GenerateBuff(breakable.transform.position, () => { });
		return true;
	}
}
