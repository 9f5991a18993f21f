/*
 * Serializable wall tile data: a sprite and whether it blocks line of sight.
 */
using System;
using UnityEngine;

[Serializable]
public class WallTile
{
	public bool blocksLineOfSight;
	public Sprite sprite;
}
