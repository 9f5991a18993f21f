/*
 * Serializable holder for inspector-assigned border objects, a grid shadow and a grid light
 * overlay, exposed through getter-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleDecorationView
{
	[SerializeField]
	private GameObject[] borders;

	[SerializeField]
	private BattleGridShadow gridShadow;

	[SerializeField]
	private BattleGridLightOverlay gridLightOverlay;

	public GameObject[] Borders { get { return borders; } }
	public BattleGridShadow GridShadow { get { return gridShadow; } }
	public BattleGridLightOverlay GridOverlay { get { return gridLightOverlay; } }
}
