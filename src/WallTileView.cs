/*
 * Shows a wall tile's sprite at a grid position and copies from the WallTile data whether the wall
 * blocks line of sight.
 */
using UnityEngine;

public class WallTileView : MonoBehaviour, ITileView
{

    SpriteRenderer _spriteRenderer;

    public GridPos CurrentGridPos { get; private set; }

    public TileTypeEnum TileType { get; private set; }

    public bool BlocksLineOfSight { get; private set; }

    void Awake ()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Setup(GridPos gridPos)
    {
        
    }

    public void Setup(GridPos gridPos, WallTile tile)
    {
        TileType = TileTypeEnum.Wall;
        CurrentGridPos = gridPos;
        // Unlike the floor and highlight views, this value comes from the tile data rather than
        // being fixed.
        BlocksLineOfSight = tile.blocksLineOfSight;
        _spriteRenderer.sprite = tile.sprite;
    }
}
