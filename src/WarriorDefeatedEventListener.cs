public class WarriorDefeatedEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		// The defeated warrior leaves the grid at once, so its tile is free while it plays its death.
		WarriorView defender = ((WarriorDefeatedEvent)evt).Defender;
		BattleModel.GridController.SetTile(MatrixType.WARRIOR_MATRIX, defender.CurrentGridPos, null);
		return true;
	}
}
