/*
 * One enemy in a wave: its name, level, grid position, facing and item drops.
 */
using System.Collections.Generic;

public class EnemyBattleData
{
	public string enemyName;
	public int level;
	public GridPos pos;
	public WarriorDirection direction;
	public List<BattleItemDropData> itemDropData;
}
