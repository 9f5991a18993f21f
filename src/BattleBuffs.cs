using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buffs the party carries: the prefabs (kept across waves) and their instances in the buff bar,
/// both in bar order.
/// </summary>
public class BattleBuffs
{
	private const int MAX_BUFFS = 6;

	public BattleBuffs()
	{
		CurrentBuffs = new List<GameObject>();
		BuffInstances = new List<GameObject>();
	}

	public List<GameObject> CurrentBuffs { get; private set; }
	public List<GameObject> BuffInstances { get; private set; }
	public bool CanCreateBuff { get { return CurrentBuffs.Count < MAX_BUFFS; } }

	public void AddBuff(GameObject prefab, GameObject instance)
	{
		CurrentBuffs.Add(prefab);
		BuffInstances.Add(instance);
	}

	public void RemoveBuff(int siblingIndex)
	{
		CurrentBuffs.RemoveAt(siblingIndex);
		BuffInstances.RemoveAt(siblingIndex);
	}
}
