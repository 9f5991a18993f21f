/// <summary>
/// A board tile: its grid position, its tile type, and setup at a position.
/// </summary>
public interface ITileView
{
	GridPos CurrentGridPos { get; }
	TileTypeEnum TileType { get; }
	void Setup(GridPos gridPos);
}
