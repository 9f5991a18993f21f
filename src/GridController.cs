using System;
using System.Collections.Generic;

/// <summary>
/// One matrix of tile views per MatrixType for the current wave, indexed [row = y][column = x].
/// </summary>
public class GridController
{
	public GridController()
	{
		GridMatrices = new Dictionary<string, ITileView[][]>();
		// The debug bootstrap's battle mode loads the Battle scene with no battle parsed: no tiles then.
		int rows = BattleModel.Waves == null ? 0 : BattleModel.Rows;
		foreach (MatrixType type in Enum.GetValues(typeof(MatrixType)))
		{
			var matrix = new ITileView[rows][];
			for (int row = 0; row < matrix.Length; row++)
			{
				matrix[row] = new ITileView[BattleModel.Columns];
			}
			GridMatrices[type.ToString()] = matrix;
		}
	}

	public Dictionary<string, ITileView[][]> GridMatrices { get; private set; }

	public ITileView[][] GetMatrixByType(MatrixType type)
	{
		return GridMatrices[type.ToString()];
	}

	public void SetTile(MatrixType type, GridPos pos, ITileView tile)
	{
		GetMatrixByType(type)[pos.y][pos.x] = tile;
	}

	public void MoveTile(MatrixType type, GridPos from, GridPos to)
	{
		ITileView[][] matrix = GetMatrixByType(type);
		matrix[to.y][to.x] = matrix[from.y][from.x];
		matrix[from.y][from.x] = null;
	}

	/// <summary>
	/// A tile can be walked on when it is on the grid and holds no warrior, wall, breakable or
	/// closed trap.
	/// </summary>
	public bool IsWalkable(int x, int y)
	{
		if (x < 0 || y < 0 || x >= BattleModel.Columns || y >= BattleModel.Rows)
		{
			return false;
		}
		var trap = GetMatrixByType(MatrixType.TRAP_MATRIX)[y][x] as TrapTileView;
		return GetMatrixByType(MatrixType.WARRIOR_MATRIX)[y][x] == null
			&& GetMatrixByType(MatrixType.WALL_MATRIX)[y][x] == null
			&& GetMatrixByType(MatrixType.BREAKABLE_MATRIX)[y][x] == null
			&& (trap == null || trap.IsWalkable);
	}
}
