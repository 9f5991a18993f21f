/*
 * A view for a breakable grid tile. Setup with a BreakableTile copies the tile's type, hit count
 * and grid position, then assigns the main sprite and five side and top sprites from the tile
 * data. PerformHit lowers Hits. AnimateDestroy starts the breakage animation and raises a removal
 * event, and Animation_DestroyComplete deactivates the object. Awake must run before Setup,
 * because Setup uses the cached renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class BreakableTileView : MonoBehaviour, ITileView
{
    [SerializeField]
    private SpriteRenderer leftSprite;
    [SerializeField]
    private SpriteRenderer leftSmallSprite;
    [SerializeField]
    private SpriteRenderer rightSprite;
    [SerializeField]
    private SpriteRenderer rightSmallSprite;
    [SerializeField]
    private SpriteRenderer topSprite;

	SpriteRenderer _spriteRenderer;
    private Animator _breakageAnimator;

	BreakableTile _tile;

    public GridPos CurrentGridPos { get; private set; }

    public TileTypeEnum TileType { get; private set; }

    public int Hits { get; private set; }

	void Awake ()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
        _breakageAnimator = GetComponent<Animator>();
	}
	
    /// <summary>
    /// The one-argument overload does nothing, so TileType, Hits and the sprites keep their
    /// defaults until the BreakableTile overload is called.
    /// </summary>
    public void Setup(GridPos gridPos)
    {

    }

    public void Setup(GridPos gridPos, BreakableTile tile)
    {
        TileType = TileTypeEnum.Breakable;
        Hits = tile.hits;
        CurrentGridPos = gridPos;

		_tile = tile;
		_spriteRenderer.sprite = tile.sprite;
        // This reads _tile, so it only works after _tile has been assigned above.
        InitialiseSprites();
    }

    private void InitialiseSprites()
    {
        leftSprite.sprite = _tile.leftSprite;
        leftSmallSprite.sprite = _tile.leftSmallSprite;
        rightSprite.sprite = _tile.rightSprite;
        rightSmallSprite.sprite = _tile.rightSmallSprite;
        topSprite.sprite = _tile.topSprite;
    }

    public void PerformHit(int hits)
    {
        // Hits is not clamped here. For example, a hit of 3 on a tile with 2 leaves Hits at -1.
        Hits -= hits;
    }

    public void Animation_DestroyComplete()
    {
        this.gameObject.SetActive(false);
    }

    public void AnimateDestroy()
    {
        // The flag is set first, and the removal event is raised straight away without waiting for
        // the animation to finish.
        _breakageAnimator.SetBool("IsBroken", true);
        SystemModel.EventManager.TriggerEvent(new BreakableRemovedEvent(this));
    }

}
