/*
 * A shadow object paired with its tint, editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGridShadow
{
	[SerializeField] private GameObject shadow;
	[SerializeField] private Color tint;

	public GameObject Shadow { get { return shadow; } }
	public Color Tint { get { return tint; } }
}
