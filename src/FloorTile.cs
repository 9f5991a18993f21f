/*
 * Serializable floor tile data; GridView matches a wave's floor name against this sprite's name.
 */
using System;
using UnityEngine;

[Serializable]
public class FloorTile
{
	public Sprite sprite;
}
