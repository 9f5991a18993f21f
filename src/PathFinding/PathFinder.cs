using System;
using System.Collections.Generic;

namespace PathFinding
{
	/// <summary>
	/// Breadth-first search over the battle grid: four neighbours, one step each, so the paths found
	/// are shortest. A path leaves out its start tile.
	/// </summary>
	public static class PathFinder
	{
		private static readonly int[] StepX = { 1, -1, 0, 0 };
		private static readonly int[] StepY = { 0, 0, 1, -1 };

		/// <summary>
		/// The shortest path to the nearest tile that passes isGoal (empty when the start does), or null.
		/// </summary>
		public static List<INode> FindPath(GridPos from, Func<GridPos, bool> isGoal, Func<int, int, bool> walkable)
		{
			var previous = new Dictionary<GridPos, GridPos> { { from, from } };
			var queue = new Queue<GridPos>();
			queue.Enqueue(from);
			while (queue.Count > 0)
			{
				GridPos pos = queue.Dequeue();
				if (isGoal(pos))
				{
					var path = new List<INode>();
					for (; pos.x != from.x || pos.y != from.y; pos = previous[pos])
					{
						path.Insert(0, new PathNode(pos.x, pos.y));
					}
					return path;
				}
				foreach (GridPos next in Neighbours(pos, walkable))
				{
					if (!previous.ContainsKey(next))
					{
						previous[next] = pos;
						queue.Enqueue(next);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Every tile reachable within maxSteps, without the start.
		/// </summary>
		public static List<GridPos> Reachable(GridPos from, int maxSteps, Func<int, int, bool> walkable)
		{
			var steps = new Dictionary<GridPos, int> { { from, 0 } };
			var queue = new Queue<GridPos>();
			var result = new List<GridPos>();
			queue.Enqueue(from);
			while (queue.Count > 0)
			{
				GridPos pos = queue.Dequeue();
				if (steps[pos] >= maxSteps)
				{
					continue;
				}
				foreach (GridPos next in Neighbours(pos, walkable))
				{
					if (!steps.ContainsKey(next))
					{
						steps[next] = steps[pos] + 1;
						result.Add(next);
						queue.Enqueue(next);
					}
				}
			}
			return result;
		}

		private static IEnumerable<GridPos> Neighbours(GridPos pos, Func<int, int, bool> walkable)
		{
			for (int i = 0; i < StepX.Length; i++)
			{
				if (walkable(pos.x + StepX[i], pos.y + StepY[i]))
				{
					yield return new GridPos(pos.x + StepX[i], pos.y + StepY[i]);
				}
			}
		}
	}
}
