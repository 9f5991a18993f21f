/*
 * Immutable INode holding one grid step's x and y; PathFinder.FindPath builds its paths from
 * these.
 */
namespace PathFinding
{
	public class PathNode : INode
	{
		public PathNode(int x, int y)
		{
			PosX = x;
			PosY = y;
		}

		public int PosX { get; private set; }
		public int PosY { get; private set; }
	}
}
