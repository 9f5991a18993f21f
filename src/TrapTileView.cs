/*
 * Shows a trap tile that swaps to its active sprite when triggered and back to its inactive sprite
 * half a second later. Setup copies the one-shot and walkable flags from the TrapTile data.
 */
using UnityEngine;
using System.Collections;

public class TrapTileView : MonoBehaviour, ITileView
{

    SpriteRenderer _spriteRenderer;

    TrapTile _trapTile;

    public GridPos CurrentGridPos { get; private set; }

    public TileTypeEnum TileType { get; private set; }

    public bool IsOneShot { get; private set; }

    public bool IsWalkable { get; private set; }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Setup(GridPos gridPos)
    {

    }

    public void Setup(GridPos gridPos, TrapTile tile)
    {
        TileType = TileTypeEnum.Trap;
        CurrentGridPos = gridPos;
        IsOneShot = tile.isOneShot;
        IsWalkable = tile.isWalkable;
        _trapTile = tile;

        _spriteRenderer.sprite = tile.inactiveSprite;
    }

    public void TriggerAnimation()
    {
        _spriteRenderer.sprite = _trapTile.activeSprite;
        // This must run after Setup, because the coroutine and the line above both read _trapTile.
        StartCoroutine(DeactivateTrap());
    }

    IEnumerator DeactivateTrap()
    {
        // WaitForSeconds uses scaled time, so the revert is delayed while Time.timeScale is 0.
        yield return new WaitForSeconds(0.5f);
        _spriteRenderer.sprite = _trapTile.inactiveSprite;
    }
}
