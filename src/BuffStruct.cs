/*
 * Serializable buff values: mana, status effects, damage with its animation, and a heal percent.
 */
using System;
using UnityEngine;

[Serializable]
public struct BuffStruct
{
	public int manaPoints;
	public StatusEffectValues[] statusEffect;
	public int damageAmount;
	public GameObject damageAnimation;
	public float healPercent;
}
