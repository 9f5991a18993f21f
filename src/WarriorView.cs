/*
 * Presents one warrior on the grid with a Spine skeleton. Setup stores position, stats, tile type
 * and facing, sizes the click collider, optionally adds an audio child, and builds a table that
 * redirects generic animation names to two-handed, melee or ranged variants. A click on the
 * warrior raises a touch event, and releasing the mouse over a highlight tile raises the same move
 * or attack events that HighlightTileView raises on its own click. The skeleton's time scale
 * follows the game's pause flag every frame. MoveAlongPath only records the path's end as the new
 * grid position.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorView : MonoBehaviour, ITileView
{
    [SerializeField]
    private GameObject _audioPrefab;

    /// <summary>
    /// Filled lazily by GetAnimations on first call.
    /// </summary>
    public List<Spine.Animation> Animations { get; set; }
    BoxCollider2D _collider;
	Sprite _sprite;

	public WarriorStats Stats { get; private set; }

    public TileTypeEnum TileType { get; private set; }
    WarriorDirection _warriorDirection;

	public GridPos CurrentGridPos { get; private set; }
    public SkeletonAnimation SkeletonAnimation { get; private set; }
    public bool BlocksLineOfSight
    {
        get { return false;  }
    }

    public WarriorDirection WarriorDirection
    {
        get { return _warriorDirection;  }
        set {
            _warriorDirection = value;
            // Facing left is drawn by mirroring the skeleton rather than with separate animations.
            this.SkeletonAnimation.skeleton.FlipX = _warriorDirection == WarriorDirection.LEFT;
        }
    }

    /// <summary>
    /// Maps a generic animation name to the variant this warrior should play; names not in the map
    /// play unchanged.
    /// </summary>
    public Dictionary<string,string> _animationMappings = new Dictionary<string,string>();

    public void Setup(GridPos gridPos)
    {

    }

    public void Setup(GridPos gridPos, WarriorStats stats, TileTypeEnum tileTypeEnum, WarriorDirection direction)
    {
        CurrentGridPos = gridPos;
        Stats = stats;
        TileType = tileTypeEnum;
        // A SkeletonAnimation must exist on this object or a child, and it must be found before
        // the facing is set two lines below.
        this.SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        this.SkeletonAnimation.state.Update(Random.value *5f); //Throw out a random timer to start
        // This goes through the property so the skeleton flip is applied.
        this.WarriorDirection = direction;

        _collider = gameObject.GetComponent<BoxCollider2D>();
        // The collider is sized like the highlight tiles so taps land on the same square.
        _collider.size = new Vector2(GameModel.TileSize, GameModel.TileSize);
        _collider.offset = new Vector2(0f, GameModel.TileSize / 2);

        if (_audioPrefab != null)
        {
            var audio = Instantiate(_audioPrefab);
            audio.name = "WarriorSfx";
            audio.transform.SetParent(gameObject.transform);
        }

        // These use Dictionary.Add, so calling Setup a second time on the same view would throw on
        // duplicate keys; MapAnimation overwrites instead.
        SetupAnimationMappings();
    }

    public void MapAnimation(string originalAnimation, string newAnimation)
    {
        if (_animationMappings.ContainsKey(originalAnimation))
            { _animationMappings[originalAnimation] = newAnimation; }
        else
            { _animationMappings.Add(originalAnimation, newAnimation); }
    }

    public string GetMappedAnimation(string animationName)
    {
        if (_animationMappings.ContainsKey(animationName))
            return _animationMappings[animationName];
        return animationName;
    }

    public List<Spine.Animation> GetAnimations()
    {
        if(Animations == null)
        {
            // The list comes from the skeleton data asset and is reused afterwards.
            Animations = SkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).animations;
        }
        return Animations;
    }

    void Update()
    {
        // This runs every frame, so pausing freezes the skeleton animations without changing
        // Time.timeScale.
        SkeletonAnimation.timeScale = GameModel.IsPaused ? 0 : 1;
    }

    private void SetupAnimationMappings()
    {
        // Two-handed warriors remap all eleven listed animations. Others only change "attack",
        // plus "hit" when ranged.
        if (Stats.UsesTwoHandedWeapon)
        {
            _animationMappings.Add("attack", "attack_twohanded");
            _animationMappings.Add("hit", "hit_twohanded");
            _animationMappings.Add("hit_ranged", "hit_ranged_twohanded");
            _animationMappings.Add("block", "block_twohanded");
            _animationMappings.Add("ko", "ko_twohanded");
            _animationMappings.Add("idle", "idle_twohanded");
            _animationMappings.Add("special_tell", "special_tell_twohanded");
            _animationMappings.Add("run", "run_twohanded");
            _animationMappings.Add("selected_on", "selected_on_twohanded");
            _animationMappings.Add("selected_off", "selected_off_twohanded");
            _animationMappings.Add("selected_idle", "selected_idle_twohanded");
        }
        else
        {
            // An attack range of exactly 1 is treated as melee, and any other value as ranged.
            if (Stats.AttackRange == 1)
            {
                _animationMappings.Add("attack", "attack_melee");
            }
            else
            {
                _animationMappings.Add("attack", "attack_ranged");
                _animationMappings.Add("hit", "hit_ranged");
            }
        }
    }

    void UpdateGridPos(GridPos gridPos)
    {
        CurrentGridPos = gridPos;
    }

    public void MoveAlongPath(List<PathFinding.INode> path)
    {
        GridPos newPos = new GridPos();
        // Only the last node is used and the transform is not moved here. An empty path throws
        // when indexing Count - 1.
        newPos.x = path[path.Count - 1].PosX;
        newPos.y = path[path.Count - 1].PosY;
        UpdateGridPos(newPos);
    }

    void OnMouseDown()
    {
        // With no player moves left, touches and releases on the warrior are ignored.
        if (BattleModel.PlayerMovesRemaining == 0)
        {
            return;
        }

        SystemModel.EventManager.TriggerEvent(new PlayerTouchedEvent(this));
    }


    void OnMouseUp()
    {
        if (BattleModel.PlayerMovesRemaining == 0)
        {
            return;
        }
        // check for nearby tile
        Vector3 mouseWorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The Vector3 is narrowed to Vector2 for the lookup, so z is dropped and treated as 0 by
        // Bounds.Contains.
        HighlightTileView target = GetHightlightTileAtPositon(mouseWorldPoint);
        if (target != null)
        {
            PerformAction(target);
        }
    }

    /// <summary>
    /// This repeats HighlightTileView's click sequence, so the two handlers must stay in step.
    /// </summary>
    private void PerformAction(HighlightTileView tileView)
    {
        // Ignore input when the game is paused
        if (Time.timeScale == 0f) return;

        SystemModel.EventManager.TriggerEvent(new BattleUIEvent(BattleUIEventEnum.HIDE_WARRIOR_STATUS_BAR));

        SystemModel.EventManager.TriggerEvent(new BattleUIEvent(BattleUIEventEnum.REDUCE_MOVE_PIECES));

        if (tileView.TileType == TileTypeEnum.WalkableHighlight)
        {
            SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(BattleModel.CurrentSelectedWarrior, tileView.CurrentGridPos));

        }
        else
        {
            var breakableMatrix = BattleModel.GridController.GetMatrixByType(MatrixType.BREAKABLE_MATRIX);
            // check to see if there is a breakable at this location. If so, this is the target, not a warrior
            if (breakableMatrix[tileView.CurrentGridPos.y][tileView.CurrentGridPos.x] != null)
            {
                SystemModel.EventManager.TriggerEvent(new AttackBreakableEvent(BattleModel.CurrentSelectedWarrior, tileView.CurrentGridPos));
            }
            else
            {
                SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(BattleModel.CurrentSelectedWarrior, tileView.CurrentGridPos));
            }
        }
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));

        GridView g = GameObject.Find("GridView").GetComponent<GridView>();
        g.floorContainerView.ResetHighlights();
    }

    private static HighlightTileView GetHightlightTileAtPositon(Vector2 pos)
    {
        // Returns the first highlight in BattleModel.Highlights whose sprite bounds contain the
        // point, or null if none does.
        foreach (HighlightTileView tile in BattleModel.Highlights)
        {
            SpriteRenderer tileRenderer = tile.GetComponentInChildren<SpriteRenderer>();
            Bounds bounds = tileRenderer.bounds;
            if(bounds.Contains(pos))
            {
                return tile;
            }
        }
        return null;
    }
}
