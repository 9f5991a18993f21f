/*
 * Serializable breakable tile data: grid position, hit count, and sprites that GridView copies in
 * from a shared template.
 */
using System;
using UnityEngine;

[Serializable]
public class BreakableTile
{
	public GridPos pos;
	public int hits;
	public Sprite sprite;
	public Sprite leftSprite;
	public Sprite leftSmallSprite;
	public Sprite rightSprite;
	public Sprite rightSmallSprite;
	public Sprite topSprite;
}
