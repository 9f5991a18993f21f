using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the logic for the enemies
/// </summary>
public class EnemyController
{
	private List<WarriorView> _playerList;
	private GridView _gridView;
	Dictionary<WarriorView, IEnemyHandler> _enemyHandlers = new Dictionary<WarriorView, IEnemyHandler>();

	public EnemyController(GridView gridView)
	{
		_playerList = BattleModel.Players;
		_gridView = gridView;

		UpdateEnemies();
	}

	private void UpdateEnemies()
	{
		foreach(WarriorView enemy in BattleModel.Enemies)
		{
			if(_enemyHandlers.ContainsKey(enemy))
			{
				continue;
			}
			// New warrior added in a battle wave
			IEnemyHandler enemyHandler = CreateEnemyHandler(GameModel.GetWarrior(enemy.Stats.WarriorName).ClassAttributes.enemyHandler);
			_enemyHandlers.Add(enemy, enemyHandler);
			enemyHandler.Init(enemy, _gridView);
		}
	}

	private IEnemyHandler CreateEnemyHandler(EnemyHandler enemyHandler)
	{
		switch (enemyHandler)
		{
			case EnemyHandler.Wolf:
				return new WolfHandler();
			case EnemyHandler.WolfBoss:
				return new BossWolfHandler();
		}
		return new BasicEnemyHandler();
	}

	/// <summary>
	/// Processes enemy turns
	/// </summary>
	public void ProcessEnemyTurns(List<WarriorView> activeEnemies)
	{
		UpdateEnemies();

		CustomLog.Log(CustomLogType.BATTLE, "ProcessEnemyTurns");
		if (activeEnemies.Count == 0)
		{
			SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
		}
		else
		{
			List<WarriorView> randomEnemies = RandomlySortEnemies(activeEnemies);
			foreach (WarriorView enemy in randomEnemies)
			{
				List<WarriorView> aliveWarriors = GetAliveWarriors(_playerList);
				if (aliveWarriors.Count > 0)
				{
					_enemyHandlers[enemy].PerformAction(aliveWarriors);
				}
			}
		}
	}

	/// <summary>
	/// Sorts the enemies randomly so the same set of enemies can be performed in random order by the player.  warrior1 & warrior2 => warrior2 & warrior1
	/// </summary>
	/// <param name="activeEnemies"></param>
	/// <returns></returns>
	private List<WarriorView> RandomlySortEnemies(List<WarriorView> activeEnemies)
	{
		CustomLog.Log(CustomLogType.BATTLE, "RandomlySortEnemies");
		WarriorView swap;
		int randomIndex;
		for (int i = 0; i < activeEnemies.Count; i++)
		{
			randomIndex = UnityEngine.Random.Range(i, activeEnemies.Count);
			swap = activeEnemies[i];
			activeEnemies[i] = activeEnemies[randomIndex];
			activeEnemies[randomIndex] = swap;
		}
		return activeEnemies;
	}

	/// <summary>
	/// Checks the player warriors currently in the grid to determine who is alive
	/// </summary>
	/// <returns></returns>
	private List<WarriorView> GetAliveWarriors(List<WarriorView> warriorList)
	{
		CustomLog.Log(CustomLogType.BATTLE, "GetAliveWarriors");
		var aliveWarriors = new List<WarriorView>();
		foreach (WarriorView warrior in warriorList)
		{
			if (warrior.Stats.Health > 0)
			{
				aliveWarriors.Add(warrior);
			}
		}
		return aliveWarriors;
	}
}
