/*
 * Plain data for one battle wave: grid size, floor and border layout, the tile lists, and party
 * and enemy placements. The lists start empty rather than null.
 */
using System.Collections.Generic;

public class WaveData
{
	public int columns;
	public int rows;
	public string floor;
	public int borderLayout;
	public List<GridPos> walls = new List<GridPos>();
	public List<TrapTile> traps = new List<TrapTile>();
	public List<BreakableTile> breakables = new List<BreakableTile>();
	public List<GridPos> partyPositions = new List<GridPos>();
	public List<WarriorDirection> partyDirections = new List<WarriorDirection>();
	public List<EnemyBattleData> enemies = new List<EnemyBattleData>();
}
