/*
 * Parses the JSON text with SimpleJSON and builds a WarriorClassData from the "class" object. It
 * then registers one WarriorModel with GameModel. Nothing is returned, so the parsed warrior is
 * reached only through GameModel.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using WarriorConfig;

/// <summary>
/// Reads one warrior's JSON (name, levelCap, buffDrop and its "class" attributes) into GameModel.
/// Elemental pattern points are {"x","y"} offsets from the target tile, facing right.
/// </summary>
public class WarriorConfigParser
{
	public void ParseWarriorConfig(string json)
	{
		JSONNode root = JSON.Parse(json);
		JSONNode node = root["class"];
		JSONNode weights = node["weights"];
		JSONNode multipliers = node["multipliers"];
		// Enum.Parse throws for text that names no EnemyHandler member, so a bad value stops the
		// whole parse before any warrior is added.
		var classData = new WarriorClassData
		{
			id = root["name"].Value,
			twoHanded = node["twoHanded"].AsBool,
			enemyHandler = (EnemyHandler)Enum.Parse(typeof(EnemyHandler), node["enemyHandler"].Value),
			basePoints = node["basePoints"].AsInt,
			attackRange = node["attackRange"].AsInt,
			weights = new AttributeWeights { STR = weights["STR"].AsInt, SKL = weights["SKL"].AsInt, CRG = weights["CRG"].AsInt, WIS = weights["WIS"].AsInt },
			multipliers = new Multipliers
			{
				hate = multipliers["hate"].AsFloat,
				health = multipliers["health"].AsFloat,
				movement = multipliers["movement"].AsFloat,
				physicalDamage = multipliers["physicalDamage"].AsFloat,
				elementalDamage = multipliers["elementalDamage"].AsFloat,
				level2elemental = multipliers["level2elemental"].AsFloat,
				level3elemental = multipliers["level3elemental"].AsFloat
			},
			elementalAttackPatterns = new List<ElementalAttackData>()
		};
		// Each pattern becomes one ElementalAttackData in file order, and WarriorStats keeps that
		// order, so pattern i here is ElementalAttackPatterns[i] there.
		foreach (JSONNode pattern in node["elementalAttackPatterns"].AsArray)
		{
			var points = new List<Vector2>();
			foreach (JSONNode point in pattern["gridPoints"].AsArray)
			{
				// Offsets are stored as floats in a Vector2; for example {"x":1,"y":-1} becomes
				// (1, -1).
				points.Add(new Vector2(point["x"].AsFloat, point["y"].AsFloat));
			}
			classData.elementalAttackPatterns.Add(new ElementalAttackData { gridPoints = points, CanFlipPattern = pattern["canFlip"].AsBool });
		}
		// The same "name" value serves both as the class id above and as the warrior's name.
		GameModel.AddWarrior(new WarriorModel(root["name"].Value, classData, root["buffDrop"].Value, root["levelCap"].AsInt));
	}
}
