/*
 * Enemy logic: set up with its enemy and grid view, then act given the players.
 */
using System.Collections.Generic;

public interface IEnemyHandler
{
	void Init(WarriorView enemy, GridView gridView);
	void PerformAction(List<WarriorView> alivePlayers);
}
