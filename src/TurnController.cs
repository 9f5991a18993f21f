/*
 * Turn state lives in flags: _playerTurn and _enemyTurn mark whose turn runs, _busy marks a player
 * action in progress, and _battleOver stops every later step. Callers report animation starts
 * through OnPlayAnimations and their ends through OnMoveEnded; in the enemy turn these are counted
 * in _pendingEnemyMoves, so the player's turn returns only after the last one ends.
 * UpdateBattleStatus ends the wave and fires the completion callback once, with whether the
 * players won. Each turn start waits for its overlay message before opening input or letting
 * enemies act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathFinding;

/// <summary>
/// Runs the turns of a wave. In the player's turn a touched party warrior is selected and its moves
/// and targets are highlighted; each action uses a move piece and the turn ends when they run out,
/// on End Turn or when time is up. Then every able enemy acts, and the player's turn comes again.
/// Status effects tick as each side's turn begins. The wave ends as soon as one side is down.
/// </summary>
public class TurnController
{
	/// <summary>
	/// Seconds per player turn, handed to the battle UI together with OnTimeUp.
	/// </summary>
	private const float TURN_TIME = 30f;

	private readonly EnemyController _enemyController;
	private readonly Action<bool> _onBattleComplete;
	private readonly BattleUIView _battleUI;
	private readonly GridView _gridView;
	private readonly CombatAnimationController _animationController;
	private readonly StatusEffectController _statusEffectController;

	private bool _playerTurn;
	private bool _enemyTurn;
	/// <summary>
	/// Set when a player action starts animating and cleared in OnMoveEnded; an End Turn request
	/// made meanwhile waits for that.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Set by End Turn or time-up; it blocks touches and makes OnMoveEnded end the turn.
	/// </summary>
	private bool _endTurnRequested;
	/// <summary>
	/// Once set, no turn starts again and UpdateBattleStatus does nothing more.
	/// </summary>
	private bool _battleOver;
	/// <summary>
	/// Counts enemy animation batches started in the enemy turn; each OnMoveEnded takes one off.
	/// </summary>
	private int _pendingEnemyMoves;
	/// <summary>
	/// Party warriors frozen this turn, refreshed at each player turn start; they cannot be
	/// selected.
	/// </summary>
	private List<WarriorView> _frozen = new List<WarriorView>();

	public TurnController(EnemyController enemyController, Action<bool> onBattleComplete, BattleUIView battleUI, GridView gridView, CombatAnimationController animationController, StatusEffectController statusEffectController)
	{
		_enemyController = enemyController;
		_onBattleComplete = onBattleComplete;
		_battleUI = battleUI;
		_gridView = gridView;
		_animationController = animationController;
		_statusEffectController = statusEffectController;
	}

	/// <summary>
	/// Touches count only in the player's turn while nothing is playing.
	/// </summary>
	public bool CanTouch
	{
		get { return _playerTurn && !_busy && !_endTurnRequested && !_animationController.isAnimating; }
	}

	public void Begin()
	{
		BattleModel.PlayerMovesRemaining = 0;
		_battleUI.Init(TURN_TIME, RequestEndTurn, OnTimeUp, BattleModel.Players, BattleModel.Enemies);
		StartPlayerTurn();
	}

	/// <summary>
	/// A touch always clears the current selection first, so touching the selected warrior again
	/// just deselects it; enemies, other tiles and frozen warriors stop there. Otherwise the tiles
	/// the warrior can walk to within its Movement and the positions it can attack are highlighted.
	/// </summary>
	public void OnPlayerTouched(WarriorView warrior)
	{
		WarriorView selected = BattleModel.CurrentSelectedWarrior;
		Deselect();
		if (warrior == selected || warrior.TileType != TileTypeEnum.Player || _frozen.Contains(warrior))
		{
			return;
		}
		BattleModel.CurrentSelectedWarrior = warrior;
		warrior.SkeletonAnimation.state.SetAnimation(0, warrior.GetMappedAnimation("selected_idle"), true);
		GridController grid = BattleModel.GridController;
		// Reachable leaves out the start, so the warrior's own tile gets no highlight. Example:
		// Movement 2 on open floor highlights 12 tiles, 4 at one step and 8 at two.
		foreach (GridPos pos in PathFinder.Reachable(warrior.CurrentGridPos, warrior.Stats.Movement, grid.IsWalkable))
		{
			_gridView.floorContainerView.HighlightSingleTile(pos, TileTypeEnum.WalkableHighlight);
		}
		foreach (GridPos pos in TargetsInRange(warrior))
		{
			_gridView.floorContainerView.HighlightSingleTile(pos, TileTypeEnum.TargetHighlight);
		}
	}

	/// <summary>
	/// In the player turn this marks an action in progress; in the enemy turn it counts one more
	/// batch to wait for. Calls in neither turn are ignored.
	/// </summary>
	public void OnPlayAnimations()
	{
		if (_playerTurn)
		{
			_busy = true;
		}
		else if (_enemyTurn)
		{
			_pendingEnemyMoves++;
		}
	}

	/// <summary>
	/// In the player turn only the end of a started action counts; it ends the turn when moves are
	/// used up or End Turn was requested meanwhile. In the enemy turn the last pending batch hands
	/// over to the player. Example: with two batches started, the first end leaves 1 and the second
	/// reaches 0 and starts the player's turn.
	/// </summary>
	public void OnMoveEnded()
	{
		if (_playerTurn && _busy)
		{
			_busy = false;
			Deselect();
			if (BattleModel.PlayerMovesRemaining <= 0 || _endTurnRequested)
			{
				EndPlayerTurn();
			}
		}
		else if (_enemyTurn && --_pendingEnemyMoves <= 0)
		{
			_enemyTurn = false;
			StartPlayerTurn();
		}
	}

	/// <summary>
	/// Acts once per wave: the first call that finds a side with no health left stops both turns,
	/// clears selection, highlights and input, and reports whether any player still stands. If both
	/// sides fall together, the result is false.
	/// </summary>
	public void UpdateBattleStatus()
	{
		bool playersStanding = BattleModel.Players.Any(player => player.Stats.Health > 0);
		bool enemiesStanding = BattleModel.Enemies.Any(enemy => enemy.Stats.Health > 0);
		if (_battleOver || (playersStanding && enemiesStanding))
		{
			return;
		}
		_battleOver = true;
		_playerTurn = _enemyTurn = false;
		Deselect();
		_gridView.floorContainerView.ResetHighlights();
		BattleModel.PlayerMovesRemaining = 0;
		_battleUI.ResetForEnemyTurn();
		_battleUI.ToggleInteractiveUIShown(false);
		_onBattleComplete(playersStanding);
	}

	private void StartPlayerTurn()
	{
		// The party's effects tick before the message; the frozen list holds for this whole player
		// turn.
		_frozen = _statusEffectController.TickStatusEffects(BattleModel.Players);
		_battleUI.AnimateOverlayMessage(LocalizationManager.GetText("battle_text_your_turn"), () =>
		{
			// If the wave ended while the message played, the player's turn never opens.
			if (_battleOver)
			{
				return;
			}
			_playerTurn = true;
			_endTurnRequested = false;
			_battleUI.ResetForPlayerTurn();
			_battleUI.ToggleInteractiveUIShown(true);
		});
	}

	/// <summary>
	/// Ignored outside the player turn or when already requested; while an action is animating,
	/// OnMoveEnded ends the turn instead.
	/// </summary>
	private void RequestEndTurn()
	{
		if (!_playerTurn || _endTurnRequested)
		{
			return;
		}
		_endTurnRequested = true;
		if (!_busy)
		{
			EndPlayerTurn();
		}
	}

	private void OnTimeUp()
	{
		// The buff drag handler is told of the timeout before the turn ends.
		BuffDragHandler.OnTimeUp();
		RequestEndTurn();
	}

	/// <summary>
	/// Input closes at once; enemies begin only after the enemy-turn message finishes.
	/// </summary>
	private void EndPlayerTurn()
	{
		_playerTurn = false;
		Deselect();
		_gridView.floorContainerView.ResetHighlights();
		BattleModel.PlayerMovesRemaining = 0;
		_battleUI.ResetForEnemyTurn();
		_battleUI.ToggleInteractiveUIShown(false);
		_battleUI.AnimateOverlayMessage(LocalizationManager.GetText("battle_text_enemy_turn"), StartEnemyTurn);
	}

	private void StartEnemyTurn()
	{
		if (_battleOver)
		{
			return;
		}
		// Effects tick for all enemies, defeated ones included; only living, unfrozen enemies act.
		List<WarriorView> frozen = _statusEffectController.TickStatusEffects(BattleModel.Enemies);
		List<WarriorView> able = BattleModel.Enemies.Where(enemy => enemy.Stats.Health > 0 && !frozen.Contains(enemy)).ToList();
		_enemyTurn = true;
		// Reset before the enemies act, so only this turn's batches are counted.
		_pendingEnemyMoves = 0;
		_enemyController.ProcessEnemyTurns(able);
		// With no batch pending, the turn passes back here instead of waiting for OnMoveEnded.
		if (_pendingEnemyMoves == 0 && !_battleOver)
		{
			_enemyTurn = false;
			StartPlayerTurn();
		}
	}

	/// <summary>
	/// Clears the selection and, when the warrior still shows a "selected" animation, returns it to
	/// idle; the check reads the animation state's text form.
	/// </summary>
	private void Deselect()
	{
		WarriorView selected = BattleModel.CurrentSelectedWarrior;
		BattleModel.CurrentSelectedWarrior = null;
		if (selected != null && selected.SkeletonAnimation.state.ToString().Contains("selected"))
		{
			selected.SkeletonAnimation.state.SetAnimation(0, selected.GetMappedAnimation("idle"), true);
		}
	}

	/// <summary>
	/// Positions of living enemies and of every breakable tile whose BattleUtils.Distance from the
	/// warrior is within its attack range.
	/// </summary>
	private IEnumerable<GridPos> TargetsInRange(WarriorView warrior)
	{
		var targets = BattleModel.Enemies.Where(enemy => enemy.Stats.Health > 0).Select(enemy => enemy.CurrentGridPos).ToList();
		ITileView[][] breakables = BattleModel.GridController.GetMatrixByType(MatrixType.BREAKABLE_MATRIX);
		targets.AddRange(breakables.SelectMany(row => row).Where(tile => tile != null).Select(tile => tile.CurrentGridPos));
		return targets.Where(pos => BattleUtils.Distance(pos, warrior.CurrentGridPos) <= warrior.Stats.AttackRange);
	}
}
