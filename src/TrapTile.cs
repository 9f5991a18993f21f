using System;
using UnityEngine;

/// <summary>
/// A trap of a wave: its place and damage come from the level manifest, its sprites from the GridView.
/// </summary>
[Serializable]
public class TrapTile
{
	public GridPos pos;
	public int damage;
	public bool isOneShot;
	public bool isWalkable;
	public Sprite inactiveSprite;
	public Sprite activeSprite;
}
