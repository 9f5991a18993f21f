/*
 * Serializable status effect: its kind, turns left and strength, which for poison is the damage
 * dealt each turn.
 */
using System;

[Serializable]
public class StatusEffectValues
{
	public StatusEffect type;
	public int duration;
	public float amount;
}
