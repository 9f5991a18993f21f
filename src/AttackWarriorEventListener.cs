/// <summary>
/// Reads the warrior matrix at row y, column x of the target; an empty cell is ignored, otherwise
/// the combat controller resolves the attack.
/// </summary>
public class AttackWarriorEventListener : IEventListener
{
	private readonly CombatController _combatController;

	public AttackWarriorEventListener(CombatController combatController)
	{
		_combatController = combatController;
	}

	public bool HandleEvent(IEvent evt)
	{
		var attackEvent = (AttackWarriorEvent)evt;
		var defender = BattleModel.GridController.GetMatrixByType(MatrixType.WARRIOR_MATRIX)[attackEvent.Target.y][attackEvent.Target.x] as WarriorView;
		if (defender != null)
		{
			_combatController.ProcessAttack(attackEvent.Attacker, defender);
		}
		return true;
	}
}
