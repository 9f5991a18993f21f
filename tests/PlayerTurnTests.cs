// The player's turn (select, move, attack, breakables, traps, end of turn).
using System.Linq;
using PathFinding;
using UnityEngine;
using Xunit;

public class PlayerTurnTests
{
    /// <summary>
    /// Turn reads the private _turnController from the BattleEngine. Settle waits until that
    /// controller accepts touches again.
    /// </summary>
    static TurnController Turn => TestGame.Get<TurnController>(Object.FindObjectOfType<BattleEngine>(), "_turnController");
    static void Settle() => TestGame.Until(() => Turn.CanTouch);
    /// <summary>
    /// Matrices are indexed row first, so y picks the row and x the column.
    /// </summary>
    static ITileView At(MatrixType type, int x, int y) => BattleModel.GridController.GetMatrixByType(type)[y][x];
    /// <summary>
    /// Lit returns the (x, y) of the highlights of one tile type, sorted, so the assertions don't
    /// depend on the order highlights were made.
    /// </summary>
    static (int, int)[] Lit(TileTypeEnum type) => BattleModel.Highlights.Where(h => h.TileType == type).Select(h => (h.CurrentGridPos.x, h.CurrentGridPos.y)).OrderBy(p => p).ToArray();

    /// <summary>
    /// The attack event is raised first and PLAY_ANIMS second. Settle then waits until touches are
    /// accepted again.
    /// </summary>
    static void Attack(WarriorView attacker, WarriorView defender)
    {
        SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(attacker, defender.CurrentGridPos));
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
        Settle();
    }

    [Fact]
    public void ThePlayerSelectsMovesAttacksAndBreaksACrateUntilThePiecesRunOut()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var archer = TestGame.Warrior("Archer");
        var goblin = TestGame.Warrior("Goblin2");

        // Tapping (0, 1) and then (0, 3) leaves the Archer selected. It can walk to six tiles but
        // has no target in reach.
        TestGame.Tap(0, 1);
        TestGame.Tap(0, 3);
        Assert.Same(archer, BattleModel.CurrentSelectedWarrior);
        Assert.Equal(new[] { (0, 2), (0, 4), (1, 2), (1, 3), (1, 4), (2, 3) }, Lit(TileTypeEnum.WalkableHighlight));
        Assert.Empty(Lit(TileTypeEnum.TargetHighlight));
        // (4, 0) is not highlighted, so tapping it moves no one and all 3 moves remain.
        TestGame.Tap(4, 0);
        Assert.Equal(3, BattleModel.PlayerMovesRemaining);

        // Tapping the highlighted (2, 3) moves the Archer and clears (0, 3), which costs one move,
        // 3 to 2. The logged row then has the Archer (1) in its third column and Goblin2 (2) in
        // its sixth.
        TestGame.Tap(2, 3);
        Settle();
        Assert.Same(archer, At(MatrixType.WARRIOR_MATRIX, 2, 3));
        Assert.Null(At(MatrixType.WARRIOR_MATRIX, 0, 3));
        Assert.Equal(2, BattleModel.PlayerMovesRemaining);
        TestGame.Run("console LogGridState WARRIOR_MATRIX");
        Assert.Contains("[0, 0, 1, 0, 0, 2, 0, ]", TestGame.Log);

        // At 1 health, Goblin2 dies from one hit. Reselecting the Archer highlights the crate at
        // (2, 1) and Goblin2 at (5, 3) as targets.
        goblin.Stats.Health = 1;
        TestGame.Tap(2, 3);
        Assert.Equal(new[] { (2, 1), (5, 3) }, Lit(TileTypeEnum.TargetHighlight));
        TestGame.Tap(5, 3);
        Settle();
        Assert.Contains("-Archer uses a regular attack against Goblin2", TestGame.Log);
        // The attacked goblin gains hate toward the Archer, is deactivated and is cleared from the
        // grid. Three status bars remain under Canvas, counting inactive ones.
        Assert.True(goblin.Stats.GetHate(archer) > 0);
        Assert.False(goblin.gameObject.activeSelf);
        Assert.Null(At(MatrixType.WARRIOR_MATRIX, 5, 3));
        Assert.Equal(3, TestGame.Find("Canvas").GetComponentsInChildren<WarriorStatusBar>(true).Length);

        // Hitting the crate spends the last move, and PlayerTurn waits through the enemy turn.
        // Afterwards (6, 1) is empty, the crate is gone from its matrix and deactivated, its sound
        // is logged, and the moves are back to 3.
        var crate = (BreakableTileView)At(MatrixType.BREAKABLE_MATRIX, 2, 1);
        TestGame.Tap(2, 3);
        TestGame.Tap(2, 1);
        TestGame.PlayerTurn();
        Assert.Null(At(MatrixType.WARRIOR_MATRIX, 6, 1));
        Assert.Null(At(MatrixType.BREAKABLE_MATRIX, 2, 1));
        Assert.False(crate.gameObject.activeSelf);
        Assert.Contains("battle_breakable", TestGame.Log);
        Assert.Equal(3, BattleModel.PlayerMovesRemaining);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATrapHurtsTheWarriorOnItAndTheTurnEndsByButtonOrByTime()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var archer = TestGame.Warrior("Archer");
        // The Archer steps from (2, 3) onto the trap at (3, 2) and takes 10 damage once it
        // springs. This trap stays in the matrix and returns to its closed sprite.
        var trap = (TrapTileView)At(MatrixType.TRAP_MATRIX, 3, 2);
        TestGame.Tap(0, 3);
        TestGame.Tap(2, 3);
        Settle();
        TestGame.Tap(2, 3);
        TestGame.Tap(3, 2);
        TestGame.Until(() => trap.GetComponent<SpriteRenderer>().sprite.name == "trap_sprung");
        Settle();
        Assert.Equal(archer.Stats.MaxHealth - 10, archer.Stats.Health);
        Assert.Contains("--Archer takes 10 damage!", TestGame.Log);
        Assert.Same(trap, At(MatrixType.TRAP_MATRIX, 3, 2));
        Assert.Equal("trap_closed", trap.GetComponent<SpriteRenderer>().sprite.name);

        // The end-turn button zeroes the moves at once, before the enemy turn has run.
        Engine.Click(TestGame.Find("EndTurnButton"));
        Assert.Equal(0, BattleModel.PlayerMovesRemaining);
        TestGame.PlayerTurn();
        Assert.Null(At(MatrixType.WARRIOR_MATRIX, 6, 1));

        // A Mana buff is held mid-drag while the turn timer runs out. The wait allows up to 1810
        // frames.
        TestGame.Run("console AddBuff Mana");
        TestGame.Frames(60);
        var buff = TestGame.Find("BuffGroup").GetComponentInChildren<DraggableBuff>();
        var home = buff.transform.position;
        buff.OnBeginDrag(null);
        buff.transform.position = new Vector3(5, 5);
        TestGame.Until(() => BattleModel.PlayerMovesRemaining == 0, 30 * 60 + 10);
        // When the timer reaches 0 the fill is empty. Ten frames later the drag is cancelled and
        // the buff is back at its start position, and the next turn gives 3 moves.
        Assert.Equal(0, TestGame.Find("TimerGroup/Timer").GetComponent<UnityEngine.UI.Image>().fillAmount);
        TestGame.Frames(10);
        Assert.False(BuffDragHandler.IsDragging);
        Assert.Equal(home, buff.transform.position);
        TestGame.PlayerTurn();
        Assert.Equal(3, BattleModel.PlayerMovesRemaining);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DamageTakesDefenceBlockAndCriticalAndOnlyADefenderInRangeCounters()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var (knight, archer, goblin) = (TestGame.Warrior("Knight"), TestGame.Warrior("Archer"), TestGame.Warrior("Goblin1"));
        // Zeroing the variance and the block, critical and counter chances makes damage fixed. The
        // goblin loses round(hit × Defense); for example, a hit of 20 against a Defense of 0.8
        // would cost 16 health.
        var f = GameModel.StatFactors;
        (f.DAMAGE_VARIANCE, f.BLOCK_PER_SKL, f.CRITICAL_PER_SKL, f.COUNTER_PER_CRG) = (0, 0, 0, 0);
        int hit = archer.Stats.CalculatePhysicalDamage();

        Attack(archer, goblin);
        Assert.Equal(goblin.Stats.MaxHealth - Mathf.RoundToInt(hit * goblin.Stats.Defense), goblin.Stats.Health);
        Assert.DoesNotContain("blocks", TestGame.Log);

        (f.BLOCK_PER_SKL, f.CRITICAL_PER_SKL, f.COUNTER_PER_CRG) = (10, 10, 10);
        goblin.Stats.Health = goblin.Stats.MaxHealth;
        Attack(archer, goblin);
        Assert.Equal(goblin.Stats.MaxHealth - Mathf.RoundToInt(hit * (goblin.Stats.Defense - f.BLOCK_AMOUNT) * f.CRITICAL_MULTIPLIER), goblin.Stats.Health);
        Assert.Contains("--Goblin1 blocks the attack!", TestGame.Log);
        Assert.Contains("--Archer scores a critical hit!", TestGame.Log);
        Assert.DoesNotContain("counter", TestGame.Log);

        // The Knight's attack does draw a counter, which lowers the Knight's health.
        Attack(knight, goblin);
        Assert.Contains("--Goblin1 counter attacks!", TestGame.Log);
        Assert.True(knight.Stats.Health < knight.Stats.MaxHealth);
    }

    [Fact]
    public void AnElementalAttackHitsItsPatternTurnedToTheAttackDirection()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var (knight, goblin1, goblin2) = (TestGame.Warrior("Knight"), TestGame.Warrior("Goblin1"), TestGame.Warrior("Goblin2"));
        // The first elemental pattern is turned to each direction. Facing (1, 0) it covers (1, 0),
        // (1, 1) and (1, -1), a line of three tiles across the direction; the other three
        // directions are the same shape rotated.
        var pattern = knight.Stats.ElementalAttackPatterns[0];
        (float, float)[] Tiles(float x, float y) => pattern.GetAoePattern(new Vector2(x, y)).Select(v => (v.x, v.y)).ToArray();
        Assert.Equal(new[] { (1f, 0f), (1f, 1f), (1f, -1f) }, Tiles(1, 0));
        Assert.Equal(new[] { (-1f, 0f), (-1f, -1f), (-1f, 1f) }, Tiles(-1, 0));
        Assert.Equal(new[] { (0f, 1f), (-1f, 1f), (1f, 1f) }, Tiles(0, 1));
        Assert.Equal(new[] { (0f, -1f), (1f, -1f), (-1f, -1f) }, Tiles(0, -1));
        Assert.Equal("up", pattern.GetDirectionSuffix(new Vector2(1, -2)));

        // From (0,1) at the goblin on (6,1): the tiles (6,0..2) are hit, not the goblin on (5,3).
        knight.Stats.Mana = 1;
        // With 1 mana, the attack on Goblin1 is elemental. Within 3 frames the right-facing
        // special animation is running; after settling, the mana is 0, Goblin1 is hurt and Goblin2
        // is untouched.
        SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(knight, goblin1.CurrentGridPos));
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
        TestGame.Frames(3);
        Assert.Equal("special_execute_default_right", knight.SkeletonAnimation.state.ToString());
        Settle();
        Assert.Equal(0, knight.Stats.Mana);
        Assert.True(goblin1.Stats.Health < goblin1.Stats.MaxHealth);
        Assert.Equal(goblin2.Stats.MaxHealth, goblin2.Stats.Health);
    }

    [Fact]
    public void PathsGoAroundWallsAndCratesAndAOneShotTrapSpringsOnce()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        // The path from (2, 0) to (4, 0) has 8 nodes because it must go around (3, 0) and the
        // crate at (2, 1). No path exists from (0, 1) to (3, 0), so FindPath returns null.
        var path = PathFinder.FindPath(new GridPos(2, 0), p => p.x == 4 && p.y == 0, BattleModel.GridController.IsWalkable).Select(n => (n.PosX, n.PosY)).ToList();
        Assert.Equal(8, path.Count);
        Assert.DoesNotContain((3, 0), path);
        Assert.DoesNotContain((2, 1), path);
        Assert.Null(PathFinder.FindPath(new GridPos(0, 1), p => p.x == 3 && p.y == 0, BattleModel.GridController.IsWalkable));

        // Wave 2 has a one-shot trap on (3,1): the knight walks over it, then the archer does.
        TestGame.SkipWave();
        var (knight, archer) = (TestGame.Warrior("Knight"), TestGame.Warrior("Archer"));
        var trap = (TrapTileView)At(MatrixType.TRAP_MATRIX, 3, 1);
        // The Knight's walk to (4, 1) crosses the one-shot trap at (3, 1) and costs 10 health. The
        // trap then leaves the matrix and is deactivated, so the Archer stopping on (3, 1) loses
        // nothing.
        SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(knight, new GridPos(4, 1)));
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
        Settle();
        TestGame.Frames(40);
        Assert.Equal(knight.Stats.MaxHealth - 10, knight.Stats.Health);
        Assert.Null(At(MatrixType.TRAP_MATRIX, 3, 1));
        Assert.False(trap.gameObject.activeSelf);
        SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(archer, new GridPos(3, 1)));
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
        Settle();
        Assert.Equal(archer.Stats.MaxHealth, archer.Stats.Health);
        Assert.Empty(Engine.Errors);
    }
}
