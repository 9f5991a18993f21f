/*
 * Loaded battle assets: dungeon prefab, warrior prefabs and bundles by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResources
{
	public GameObject dungeonPrefab;
	public Dictionary<string, GameObject> warriorPrefabs;
	public Dictionary<string, AssetBundle> assetBundles;
}
