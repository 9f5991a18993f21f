/*
 * Turns a manifest JSON string into BattleModel state in one pass: ParseBattleConfig resets the
 * battle through StartBattle and records id, environment, gold and starting buffs, then ParseWave
 * builds each wave's walls, traps, breakables, party spots and enemies. Pos and Direction read the
 * position and facing fields shared by party members and enemies.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Reads a level manifest into BattleModel. Positions are {"x","y"} objects; every list is present,
/// empty when unused. "buffs" names the buff prefabs (Resources "Prefabs/Buffs/NAME") the party starts with.
/// </summary>
public class BattleParser
{
	public void ParseBattleConfig(string json, string mapNodeId)
	{
		JSONNode root = JSON.Parse(json);
		// StartBattle must run before the buffs are added, because it replaces BattleBuffs with an
		// empty one.
		BattleModel.StartBattle(root["id"].Value, mapNodeId);
		BattleModel.BattleEnvironment = root["environment"].Value;
		BattleModel.GoldEarned = root["rewards"]["gold"].AsInt;
		foreach (JSONNode buff in root["buffs"].AsArray)
		{
			// A name with no matching prefab adds null to the list.
			BattleModel.BattleBuffs.CurrentBuffs.Add(Resources.Load("Prefabs/Buffs/" + buff.Value) as GameObject);
		}
		BattleModel.Waves = new List<WaveData>();
		foreach (JSONNode wave in root["waves"].AsArray)
		{
			BattleModel.Waves.Add(ParseWave(wave));
		}
	}

	private WaveData ParseWave(JSONNode node)
	{
		var wave = new WaveData
		{
			columns = node["columns"].AsInt,
			rows = node["rows"].AsInt,
			floor = node["floor"].Value,
			borderLayout = node["border"].AsInt
		};
		foreach (JSONNode wall in node["walls"].AsArray)
		{
			wave.walls.Add(Pos(wall));
		}
		foreach (JSONNode trap in node["traps"].AsArray)
		{
			wave.traps.Add(new TrapTile { pos = Pos(trap), damage = trap["damage"].AsInt, isOneShot = trap["oneShot"].AsBool, isWalkable = true });
		}
		foreach (JSONNode breakable in node["breakables"].AsArray)
		{
			wave.breakables.Add(new BreakableTile { pos = Pos(breakable), hits = breakable["hits"].AsInt });
		}
		foreach (JSONNode member in node["party"].AsArray)
		{
			wave.partyPositions.Add(Pos(member));
			// Positions and directions are added together, so index i of each list describes the
			// same party member.
			wave.partyDirections.Add(Direction(member));
		}
		foreach (JSONNode enemyNode in node["enemies"].AsArray)
		{
			var enemy = new EnemyBattleData
			{
				enemyName = enemyNode["name"].Value,
				level = enemyNode["level"].AsInt,
				pos = Pos(enemyNode),
				direction = Direction(enemyNode),
				itemDropData = new List<BattleItemDropData>()
			};
			foreach (JSONNode drop in enemyNode["drops"].AsArray)
			{
				enemy.itemDropData.Add(new BattleItemDropData { dropName = drop["name"].Value, dropChance = drop["chance"].AsFloat });
			}
			wave.enemies.Add(enemy);
		}
		return wave;
	}

	private static GridPos Pos(JSONNode node)
	{
		return new GridPos(node["x"].AsInt, node["y"].AsInt);
	}

	private static WarriorDirection Direction(JSONNode node)
	{
		// dir must exactly match a WarriorDirection name, case included; anything else makes
		// Enum.Parse throw.
		return (WarriorDirection)Enum.Parse(typeof(WarriorDirection), node["dir"].Value);
	}
}
