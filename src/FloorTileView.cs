/*
 * Shows a floor tile's sprite at a grid position and raises OnTouched with itself when its
 * collider is clicked.
 */
using UnityEngine;

public class FloorTileView : MonoBehaviour, ITileView
{

    SpriteRenderer _spriteRenderer;

    public GridPos CurrentGridPos { get; private set;}

    public TileTypeEnum TileType { get; private set; }

    public bool BlocksLineOfSight
    {
        get { return false; }
    }

    void Awake ()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Setup(GridPos gridPos)
    {
        
    }

    public void Setup(GridPos gridPos, FloorTile tile)
    {
        TileType = TileTypeEnum.Floor;
        CurrentGridPos = gridPos;
        _spriteRenderer.sprite = tile.sprite;
    }

    public delegate void TouchAction(FloorTileView floorTile);
    public event TouchAction OnTouched;

    /// <summary>
    /// Unity calls this only when the object has a collider under the pointer.
    /// </summary>
    private void OnMouseDown()
    {
        // The null check skips raising the event when no handler is subscribed.
        if (OnTouched != null)
        {
            OnTouched(this);
        }
    }
}
