/// <summary>
/// Maps hiding status bars and reducing move pieces to calls on the battle UI view; any other value
/// is ignored but still reported as handled.
/// </summary>
public class BattleUIEventListener : IEventListener
{
	private readonly BattleUIView _battleUIView;

	public BattleUIEventListener(BattleUIView battleUIView)
	{
		_battleUIView = battleUIView;
	}

	public bool HandleEvent(IEvent evt)
	{
		switch (((BattleUIEvent)evt).BattleUIEventEnum)
		{
			case BattleUIEventEnum.HIDE_WARRIOR_STATUS_BAR:
				_battleUIView.ToggleStatusIndicators(false);
				break;
			case BattleUIEventEnum.REDUCE_MOVE_PIECES:
				_battleUIView.ReduceMovePieces();
				break;
		}
		return true;
	}
}
