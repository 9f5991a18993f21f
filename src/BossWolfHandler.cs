/*
 * An enemy handler wrapping a WolfHandler on the same warrior: each turn it queues the howl
 * animation, runs one wolf action, then a second against only the players still standing.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The boss wolf howls, then acts twice as a wolf each turn.
/// </summary>
public class BossWolfHandler : IEnemyHandler
{
	private readonly WolfHandler _wolfHandler = new WolfHandler();
	private WarriorView _enemy;

	public void Init(WarriorView enemy, GridView gridView)
	{
		_enemy = enemy;
		_wolfHandler.Init(enemy, gridView);
	}

	public void PerformAction(List<WarriorView> alivePlayers)
	{
		var howl = new List<ICombatAnimationParams> { new SpineAnimationParams(_enemy, _enemy.GetMappedAnimation("special_tell")) };
		SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.QUEUE_ANIMS, howl));
		_wolfHandler.PerformAction(alivePlayers);
		List<WarriorView> standing = alivePlayers.Where(player => player.Stats.Health > 0).ToList();
		// The second action is skipped if the boss fell during the first or no player has health
		// left.
		if (_enemy.Stats.Health > 0 && standing.Count > 0)
		{
			_wolfHandler.PerformAction(standing);
		}
	}
}
