/*
 * A light overlay object paired with its tint, editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGridLightOverlay
{
	[SerializeField] private GameObject lightOverlay;
	[SerializeField] private Color tint;

	public GameObject LightOverlay { get { return lightOverlay; } }
	public Color Tint { get { return tint; } }
}
