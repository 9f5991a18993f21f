/*
 * Holds inspector-assigned border objects for each of the four sides and returns the array for a
 * requested side.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleBorderView
{
	[SerializeField]
	private GameObject[] leftBorders;

	[SerializeField]
	private GameObject[] rightBorders;

	[SerializeField]
	private GameObject[] topBorders;

	[SerializeField]
	private GameObject[] bottomBorders;

	public GameObject[] GetBorder(BattleEnvironmentBorderType type)
	{
		// Any value other than Top, Left, Right or Bottom throws instead of returning null.
		switch (type)
		{
			case BattleEnvironmentBorderType.Top:
				return topBorders;
			case BattleEnvironmentBorderType.Left:
				return leftBorders;
			case BattleEnvironmentBorderType.Right:
				return rightBorders;
			case BattleEnvironmentBorderType.Bottom:
				return bottomBorders;
			default:
				throw new NullReferenceException("No border can be found for the type: " + type);
		}
	}
}
