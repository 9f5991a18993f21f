/*
 * Grid coordinates of one path step, the element type of the paths PathFinder.FindPath returns.
 */
namespace PathFinding
{
	public interface INode
	{
		int PosX { get; }
		int PosY { get; }
	}
}
