/// <summary>
/// A mutable grid coordinate; x is the column and y is the row.
/// </summary>
public struct GridPos
{
	public int x;
	public int y;

	public GridPos(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
