using System.Collections;
using System.Collections.Generic;
using PathFinding;
using UnityEngine;

public class TrapController
{
	private readonly CombatAnimationController _combatAnimationController;
	private readonly BattleSFX _battleSfx;

	public TrapController(CombatAnimationController combatAnimationController, BattleSFX battleSfx)
	{
		_combatAnimationController = combatAnimationController;
		_battleSfx = battleSfx;
	}

	/// <summary>
	/// Every trap on the path hurts the warrior; the damage is queued after the walk. A one-shot
	/// trap leaves the grid at once and its tile once it has sprung.
	/// </summary>
	public void TriggerTraps(WarriorView warrior, List<INode> path)
	{
		GridController grid = BattleModel.GridController;
		var animations = new List<ICombatAnimationParams>();
		foreach (INode node in path)
		{
			var trap = grid.GetMatrixByType(MatrixType.TRAP_MATRIX)[node.PosY][node.PosX] as TrapTileView;
			if (trap == null || warrior.Stats.Health == 0)
			{
				continue;
			}
			TrapTile data = BattleModel.GetCurrentWaveData().traps.Find(tile => tile.pos.x == node.PosX && tile.pos.y == node.PosY);
			BattleUtils.LogBattleEvent($"-{warrior.name} steps on a trap");
			animations.AddRange(BattleUtils.DamageWarrior(warrior, data.damage, TextAnimType.Regular, null, "hit"));
			if (trap.IsOneShot)
			{
				grid.SetTile(MatrixType.TRAP_MATRIX, trap.CurrentGridPos, null);
			}
			trap.StartCoroutine(SpringWhenReached(trap, warrior));
		}
		_combatAnimationController.QueueAnimations(animations);
	}

	/// <summary>
	/// The trap springs when the walking warrior comes within half a tile of it.
	/// </summary>
	private IEnumerator SpringWhenReached(TrapTileView trap, WarriorView warrior)
	{
		while (Vector3.Distance(warrior.transform.localPosition, trap.transform.localPosition) > GameModel.TileSize / 2f)
		{
			yield return null;
		}
		SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetFrontEndSfxFromName("TRAP"));
		trap.TriggerAnimation();
		if (trap.IsOneShot)
		{
			yield return new WaitForSeconds(0.5f);
			trap.gameObject.SetActive(false);
		}
	}
}
