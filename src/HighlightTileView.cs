/*
 * A clickable grid highlight for walk, target or area-of-effect squares. Setup picks the sprite
 * and colour by tile type; target squares get a separate colour when the breakable matrix holds
 * something at that cell. Update pulses the alpha every frame between 0.25 and 1. A click hides
 * the status bar, reduces move pieces, raises a move, breakable-attack or warrior-attack event for
 * the selected warrior, requests combat animations, and clears all highlights.
 */
using UnityEngine;

public class HighlightTileView : MonoBehaviour, ITileView
{
    [SerializeField]
    private Sprite targetHighlight;
    [SerializeField]
    private Color enemyTargetHighlightColor;
    [SerializeField]
    private Color breakableTargetHighlightColor;

    [SerializeField]
    private Sprite walkableHighlight;
    [SerializeField]
    private Color walkableHighlightColor;

    [SerializeField]
    private Sprite aoeHighlight;
    [SerializeField]
    Color aoeHighlightColor;

    Texture2D _texture;
    BoxCollider2D _collider;
    SpriteRenderer _spriteRenderer;
    Color _animatingColor;
    /// <summary>
    /// Alpha change per frame; its sign flips at each end of the 0.25 to 1 range.
    /// </summary>
    float _animationValue;

    public GridPos CurrentGridPos { get; private set; }

    public TileTypeEnum TileType { get; private set; }

    public bool BlocksLineOfSight
    {
        get { return false; }
    }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // The step is per frame and not scaled by deltaTime. Clamp returns the bound exactly, so
        // the equality checks below work. For example, alpha 0.26 with step -0.02 clamps to 0.25
        // and flips the step to +0.02.
        _animatingColor.a = Mathf.Clamp(_animatingColor.a + _animationValue, 0.25f, 1f);
        if (_animatingColor.a == 0.25f || _animatingColor.a == 1f) _animationValue = -_animationValue;
        _spriteRenderer.color = _animatingColor;
    }

    public void Setup(GridPos gridPos)
    {
    }

    public void Setup(GridPos gridPos, TileTypeEnum tileTypeEnum)
    {
        TileType = tileTypeEnum;
        CurrentGridPos = gridPos;

        if(TileType == TileTypeEnum.AOEHighlight)
        {
            // AOE highlights cannot be clicked, and they render above other highlights with
            // sorting order 1.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            _spriteRenderer.color = aoeHighlightColor;
            _spriteRenderer.sortingOrder = 1;
            _spriteRenderer.sprite = aoeHighlight;
            _animatingColor = aoeHighlightColor;
            // This -0.015 step survives because the line after this if/else only assigns -0.02 to
            // non-AOE types.
            _animationValue = -0.015f;
        }
        else if (TileType == TileTypeEnum.WalkableHighlight)
        {
            _spriteRenderer.sprite = walkableHighlight;
            _spriteRenderer.color = walkableHighlightColor;
        }
        else
        {
            // The matrix is indexed [y][x]; a non-null entry means a breakable occupies the cell.
            var breakableMatrix = BattleModel.GridController.GetMatrixByType(MatrixType.BREAKABLE_MATRIX);
            _spriteRenderer.sprite = targetHighlight;
            _spriteRenderer.color = breakableMatrix[gridPos.y][gridPos.x] != null ? breakableTargetHighlightColor : enemyTargetHighlightColor ;
        }

        if (TileType != TileTypeEnum.AOEHighlight) _animationValue = -0.02f;
        // This overwrites the AOE value set above with the renderer colour, which is the same
        // colour, for every tile type.
        _animatingColor = _spriteRenderer.color;

        // The collider is still sized for AOE tiles even though it was disabled above. Its height
        // offset puts the box above the pivot by half a tile.
        _collider = gameObject.GetComponent<BoxCollider2D>();
        _collider.size = new Vector2(GameModel.TileSize, GameModel.TileSize);
        _collider.offset = new Vector2(0f, GameModel.TileSize/2);
    }

    public void FlipAnimationValues()
    {
        // An alpha of 0 is lifted to 0.25 by the next Update's clamp, which also flips the step
        // again at that bound.
        _animatingColor.a = 0f;
        _animationValue = -_animationValue;
    }

    void OnMouseDown()
    {
        PerformAction();
    }

    private void PerformAction()
    {
		// Ignore input when the game is paused
		if (Time.timeScale == 0f) return;

        // The order is: hide the bar, reduce move pieces, raise the action event, then PLAY_ANIMS,
        // then clear highlights.
        SystemModel.EventManager.TriggerEvent(new BattleUIEvent(BattleUIEventEnum.HIDE_WARRIOR_STATUS_BAR));

        SystemModel.EventManager.TriggerEvent(new BattleUIEvent(BattleUIEventEnum.REDUCE_MOVE_PIECES));

        if (TileType == TileTypeEnum.WalkableHighlight)
        {
            SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(BattleModel.CurrentSelectedWarrior, CurrentGridPos));

        }
        else
        {
            var breakableMatrix = BattleModel.GridController.GetMatrixByType(MatrixType.BREAKABLE_MATRIX);
            // check to see if there is a breakable at this location. If so, this is the target, not a warrior
            if (breakableMatrix[CurrentGridPos.y][CurrentGridPos.x] != null)
            {
                SystemModel.EventManager.TriggerEvent(new AttackBreakableEvent(BattleModel.CurrentSelectedWarrior, CurrentGridPos));
            }
            else
            {
                SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(BattleModel.CurrentSelectedWarrior, CurrentGridPos));
            }
        }
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));

        // This needs a scene object named exactly "GridView" with a GridView component; Find
        // returns null otherwise.
        GridView g = GameObject.Find("GridView").GetComponent<GridView>();
        g.floorContainerView.ResetHighlights();
    }
}
