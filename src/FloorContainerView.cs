using UnityEngine;

/// <summary>
/// The board's highlight layer: highlight tiles are made from the GridView's prefab inside the board
/// and listed in BattleModel.Highlights.
/// </summary>
public class FloorContainerView
{
	private readonly Transform _board;
	private readonly GameObject _highlightPrefab;

	public FloorContainerView(Transform board, GameObject highlightPrefab)
	{
		_board = board;
		_highlightPrefab = highlightPrefab;
	}

	public void HighlightSingleTile(GridPos pos, TileTypeEnum tileType)
	{
		GameObject tile = Object.Instantiate(_highlightPrefab);
		tile.transform.SetParent(_board, false);
		tile.transform.localPosition = GridView.TilePosition(pos);
		var highlight = tile.GetComponent<HighlightTileView>();
		// The buff previews are area highlights (C8).
		bool areaOfEffect = tileType == TileTypeEnum.EnemyAreaOfEffect || tileType == TileTypeEnum.PlayerAreaOfEffect;
		highlight.Setup(pos, areaOfEffect ? TileTypeEnum.AOEHighlight : tileType);
		BattleModel.Highlights.Add(highlight);
	}

	public void ResetHighlights()
	{
		foreach (HighlightTileView highlight in BattleModel.Highlights)
		{
			Object.Destroy(highlight.gameObject);
		}
		BattleModel.Highlights.Clear();
	}
}
