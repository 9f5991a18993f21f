/// <summary>
/// Reads the breakable matrix at row y, column x of the target and, when a breakable tile sits
/// there, has the combat controller resolve the attack; always returns true.
/// </summary>
public class AttackBreakableEventListener : IEventListener
{
	private readonly CombatController _combatController;

	public AttackBreakableEventListener(CombatController combatController)
	{
		_combatController = combatController;
	}

	public bool HandleEvent(IEvent evt)
	{
		var attackEvent = (AttackBreakableEvent)evt;
		var breakable = BattleModel.GridController.GetMatrixByType(MatrixType.BREAKABLE_MATRIX)[attackEvent.Target.y][attackEvent.Target.x] as BreakableTileView;
		if (breakable != null)
		{
			_combatController.ProcessDestructableAttack(attackEvent.Attacker, breakable);
		}
		return true;
	}
}
