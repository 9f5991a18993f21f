using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A wolf is a basic enemy that hunts the weakest: it only looks at the standing warrior with the
/// least health.
/// </summary>
public class WolfHandler : IEnemyHandler
{
	private readonly BasicEnemyHandler _basicHandler = new BasicEnemyHandler();

	public void Init(WarriorView enemy, GridView gridView)
	{
		_basicHandler.Init(enemy, gridView);
	}

	public void PerformAction(List<WarriorView> alivePlayers)
	{
		_basicHandler.PerformAction(new List<WarriorView> { alivePlayers.OrderBy(player => player.Stats.Health).First() });
	}
}
