/// <summary>
/// Tile kinds for the grid, covering terrain, occupants and highlight overlays.
/// </summary>
public enum TileTypeEnum
{
	Floor,
	Wall,
	Trap,
	Breakable,
	Player,
	Enemy,
	WalkableHighlight,
	TargetHighlight,
	AOEHighlight,
	EnemyAreaOfEffect,
	PlayerAreaOfEffect
}
