using System.Collections.Generic;
using UnityEngine;
using WarriorConfig;

/// <summary>
/// An elemental attack's area. The config points are offsets from the target tile for an attack
/// to the right; a pattern that can flip is turned to face the attack direction (grid y grows down).
/// </summary>
public class ElementalAttackPattern
{
	private readonly List<Vector2> _points;
	private readonly bool _canFlip;

	public ElementalAttackPattern(ElementalAttackData data)
	{
		_points = data.gridPoints;
		_canFlip = data.CanFlipPattern;
	}

	public string GetDirectionSuffix(Vector2 direction)
	{
		if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
		{
			return direction.x < 0 ? "left" : "right";
		}
		return direction.y < 0 ? "up" : "down";
	}

	/// <summary>
	/// The attacked tiles relative to the attacker, where direction is the target's offset.
	/// </summary>
	public List<Vector2> GetAoePattern(Vector2 direction)
	{
		string facing = _canFlip ? GetDirectionSuffix(direction) : "right";
		var result = new List<Vector2>();
		foreach (Vector2 point in _points)
		{
			Vector2 turned = facing == "left" ? new Vector2(-point.x, -point.y)
				: facing == "down" ? new Vector2(-point.y, point.x)
				: facing == "up" ? new Vector2(point.y, -point.x)
				: point;
			result.Add(direction + turned);
		}
		return result;
	}
}
