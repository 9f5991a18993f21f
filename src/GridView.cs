/*
 * Builds the board for the current wave. It places floor tiles across every row and column, then
 * walls, traps and breakables from the wave data, registering each in its GridController matrix.
 * It then adds the surviving party members and the enemies as warrior views. Setup needs
 * BattleModel to already hold the current wave and a GridController, and it clears the shared
 * highlight list and the selected warrior. Later, RemoveBreakable only empties the breakable's
 * matrix slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays out the current wave on a board: tile (x, y) sits at (TileSize * x, -TileSize * y) inside
/// a board placed so that TutorialView's tile positions match.
/// </summary>
public class GridView : MonoBehaviour
{
	[SerializeField] private GameObject floorPrefab;
	[SerializeField] private GameObject wallPrefab;
	[SerializeField] private GameObject trapPrefab;
	[SerializeField] private GameObject breakablePrefab;
	[SerializeField] private GameObject highlightPrefab;
	[SerializeField] private FloorTile[] floorTiles;
	[SerializeField] private WallTile wallTile;
	[SerializeField] private TrapTile trapTile;
	[SerializeField] private BreakableTile breakableTile;

	private Transform _board;

	public FloorContainerView floorContainerView { get; private set; }

	/// <summary>
	/// Worked example: with a TileSize of 1, GridPos(2, 3) sits at local (2, -3, 0), so rows run
	/// downward on screen.
	/// </summary>
	public static Vector3 TilePosition(GridPos pos)
	{
		return new Vector3(GameModel.TileSize * pos.x, -GameModel.TileSize * pos.y, 0);
	}

	public void Setup()
	{
		WaveData wave = BattleModel.GetCurrentWaveData();
		GridController grid = BattleModel.GridController;
		float size = GameModel.TileSize;
		_board = new GameObject("Board").transform;
		_board.SetParent(transform, false);
		// Centres the columns: with 5 columns the board shifts left by 2 tiles, so column 2 lands
		// at x = 0. Vertically, it rises a quarter tile per row plus one, plus BoardOffsetY.
		_board.localPosition = new Vector3(-size * (wave.columns - 1) / 2f, size / 4f * (wave.rows + 1) + GameModel.BoardOffsetY, 0);
		floorContainerView = new FloorContainerView(_board, highlightPrefab);
		BattleModel.Highlights.Clear();
		BattleModel.CurrentSelectedWarrior = null;

		// When no floor sprite's name equals the wave's floor name, the first floor tile is used.
		FloorTile floor = floorTiles.FirstOrDefault(tile => tile.sprite.name == wave.floor) ?? floorTiles[0];
		for (int y = 0; y < wave.rows; y++)
		{
			for (int x = 0; x < wave.columns; x++)
			{
				// Floor tiles go into no grid matrix, so they never affect walkability.
				Place<FloorTileView>(floorPrefab, new GridPos(x, y)).Setup(new GridPos(x, y), floor);
			}
		}
		foreach (GridPos pos in wave.walls)
		{
			var wall = Place<WallTileView>(wallPrefab, pos);
			wall.Setup(pos, wallTile);
			grid.SetTile(MatrixType.WALL_MATRIX, pos, wall);
		}
		foreach (TrapTile trap in wave.traps)
		{
			trap.inactiveSprite = trapTile.inactiveSprite;
			trap.activeSprite = trapTile.activeSprite;
			var view = Place<TrapTileView>(trapPrefab, trap.pos);
			view.Setup(trap.pos, trap);
			grid.SetTile(MatrixType.TRAP_MATRIX, trap.pos, view);
		}
		foreach (BreakableTile breakable in wave.breakables)
		{
			// These writes land in the breakable data held by the wave's list, giving every
			// breakable the template's sprites before its view is set up.
			breakable.sprite = breakableTile.sprite;
			breakable.leftSprite = breakableTile.leftSprite;
			breakable.leftSmallSprite = breakableTile.leftSmallSprite;
			breakable.rightSprite = breakableTile.rightSprite;
			breakable.rightSmallSprite = breakableTile.rightSmallSprite;
			breakable.topSprite = breakableTile.topSprite;
			var view = Place<BreakableTileView>(breakablePrefab, breakable.pos);
			view.Setup(breakable.pos, breakable);
			grid.SetTile(MatrixType.BREAKABLE_MATRIX, breakable.pos, view);
		}

		// Party members down in an earlier wave stay down for the rest of the battle.
		BattleModel.Players = new List<WarriorView>();
		List<PartyMember> party = GameModel.PartyModel.ActivePartyMembers;
		for (int i = 0; i < party.Count; i++)
		{
			// First throws if no stats entry has this member's name.
			WarriorStats stats = BattleModel.PlayerStats.First(playerStats => playerStats.WarriorName == party[i].name);
			if (stats.Health > 0)
			{
				// The party index i also picks the wave's start position and facing, so
				// partyPositions and partyDirections need an entry for every active member.
				BattleModel.Players.Add(CreateWarrior(stats, wave.partyPositions[i], wave.partyDirections[i], TileTypeEnum.Player, party[i].name));
			}
		}
		BattleModel.Enemies = new List<WarriorView>();
		for (int i = 0; i < wave.enemies.Count; i++)
		{
			EnemyBattleData enemy = wave.enemies[i];
			// Enemy stats are built fresh each wave from the named warrior at the given level.
			var stats = new WarriorStats(GameModel.GetWarrior(enemy.enemyName), enemy.level, 0);
			// Enemies get their type plus a 1-based index as the view name, e.g. the third enemy,
			// named Wolf, becomes Wolf3.
			WarriorView view = CreateWarrior(stats, enemy.pos, enemy.direction, TileTypeEnum.Enemy, enemy.enemyName + (i + 1));
			// Enemies are picked through the target highlight beneath them.
			view.GetComponent<BoxCollider2D>().enabled = false;
			BattleModel.Enemies.Add(view);
		}
	}

	/// <summary>
	/// Only the breakable matrix slot at the view's position is cleared; the view object is not
	/// touched here.
	/// </summary>
	public void RemoveBreakable(BreakableTileView breakable)
	{
		BattleModel.GridController.SetTile(MatrixType.BREAKABLE_MATRIX, breakable.CurrentGridPos, null);
	}

	private WarriorView CreateWarrior(WarriorStats stats, GridPos pos, WarriorDirection direction, TileTypeEnum tileType, string warriorName)
	{
		// The prefab is chosen by the stats' warrior name, and the warrior is registered in the
		// warrior matrix at its start tile.
		var view = Place<WarriorView>(BattleModel.BattleResources.warriorPrefabs[stats.WarriorName], pos);
		view.name = warriorName;
		view.Setup(pos, stats, tileType, direction);
		BattleModel.GridController.SetTile(MatrixType.WARRIOR_MATRIX, pos, view);
		return view;
	}

	private T Place<T>(GameObject prefab, GridPos pos) where T : Component
	{
		// Creates the prefab under the board at the tile's local position and returns its
		// component of type T, which is null if the prefab lacks one.
		GameObject tile = Instantiate(prefab);
		tile.transform.SetParent(_board, false);
		tile.transform.localPosition = TilePosition(pos);
		return tile.GetComponent<T>();
	}
}
