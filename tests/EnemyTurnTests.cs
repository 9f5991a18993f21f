// The enemy turn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTurnTests
{
    /// <summary>
    /// Distance takes the two warriors' grid positions and defers the measurement to
    /// BattleUtils.Distance.
    /// </summary>
    static int Distance(WarriorView a, WarriorView b) => BattleUtils.Distance(a.CurrentGridPos, b.CurrentGridPos);

    /// <summary>
    /// The log is cleared first so it holds only this enemy turn. PlayerTurn then waits until
    /// control comes back to the player.
    /// </summary>
    static void EnemyTurn()
    {
        TestGame.ClearLog();
        Engine.Click(TestGame.Find("EndTurnButton"));
        TestGame.PlayerTurn();
    }

    [Fact]
    public void AGoblinWalksItsMovementTowardTheNearestWarriorThenAttacksInRange()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var (archer, goblin) = (TestGame.Warrior("Archer"), TestGame.Warrior("Goblin2"));
        // In 1Forest node 2, Goblin2 ends its first turn 3 tiles from the Archer. Its second turn
        // brings it to 1 tile, where it attacks and lowers the Archer's health.
        EnemyTurn();
        Assert.Equal(3, Distance(goblin, archer));
        EnemyTurn();
        Assert.Equal(1, Distance(goblin, archer));
        Assert.Contains("-Goblin2 uses a regular attack against Archer", TestGame.Log);
        Assert.True(archer.Stats.Health < archer.Stats.MaxHealth);
    }

    [Fact]
    public void AWolfHuntsTheWeakestWarrior()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        // Skipping a wave brings the wolves in. With the Knight dropped to 5 health, Wolf2's
        // distance to the Knight must shrink by exactly its Movement, which is 3.
        TestGame.SkipWave();
        var (knight, archer, wolf) = (TestGame.Warrior("Knight"), TestGame.Warrior("Archer"), TestGame.Warrior("Wolf2"));
        knight.Stats.Health = 5;
        int before = Distance(wolf, knight);
        EnemyTurn();
        Assert.Equal(before - wolf.Stats.Movement, Distance(wolf, knight));
        Assert.Equal(3, wolf.Stats.Movement);
    }

    [Fact]
    public void TheBossWolfHowlsAndActsTwice()
    {
        TestGame.Boot();
        // Two skipped waves reach the 2Cave boss. One enemy turn must log the roar on SpineVOX,
        // end next to the Archer, attack it, and raise no engine errors.
        TestGame.StartBattle("2Cave", "3");
        TestGame.SkipWave();
        TestGame.SkipWave();
        var (archer, boss) = (TestGame.Warrior("Archer"), TestGame.Warrior("WolfBoss1"));
        EnemyTurn();
        Assert.Contains("SpineVOX: battle_roar", TestGame.Log);
        Assert.Equal(1, Distance(boss, archer));
        Assert.Contains("-WolfBoss1 uses a regular attack against Archer", TestGame.Log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HateChoosesTheTargetAndAGoblinWithNoPathAttacksWhoeverIsInRangeOrWandersInItsRange()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var (knight, archer, goblin1, goblin2) = (TestGame.Warrior("Knight"), TestGame.Warrior("Archer"), TestGame.Warrior("Goblin1"), TestGame.Warrior("Goblin2"));
        var grid = BattleModel.GridController;
        // A TargetingAIComponent built directly for Goblin2 picks the Archer while no hate is set.
        // Adding 5 hate toward the Knight on both goblins switches the choice to the Knight.
        var targeting = new TargetingAIComponent(grid, goblin2);
        Assert.Same(archer, targeting.UpdateTarget(BattleModel.Players));
        goblin2.Stats.UpdateHate(knight, 5);
        goblin1.Stats.UpdateHate(knight, 5);
        Assert.Same(knight, targeting.UpdateTarget(BattleModel.Players));

        // The hated knight is walled in; the archer stands next to goblin 2, out of goblin 1's reach.
        foreach (var (x, y) in new[] { (0, 0), (1, 1), (0, 2) }) grid.SetTile(MatrixType.WALL_MATRIX, new GridPos(x, y), knight);
        // The Archer is moved by event, and the wait holds until its transform reaches the tile,
        // so the grid and view agree before the enemies act.
        SystemModel.EventManager.TriggerEvent(new MoveWarriorEvent(archer, new GridPos(4, 3)));
        TestGame.Until(() => archer.transform.localPosition == GridView.TilePosition(new GridPos(4, 3)));
        // The private _enemyController is read from the BattleEngine, and Goblin2 is processed
        // before Goblin1. The 300 frames let both finish.
        var enemies = TestGame.Get<EnemyController>(Object.FindObjectOfType<BattleEngine>(), "_enemyController");
        enemies.ProcessEnemyTurns(new List<WarriorView> { goblin2, goblin1 });
        TestGame.Frames(300);

        // Goblin2 attacks the Archer beside it without moving off (5, 3). Goblin1 attacks no one
        // and ends one or two tiles from its start (6, 1), but not on it.
        Assert.Contains("-Goblin2 uses a regular attack against Archer", TestGame.Log);
        Assert.Equal((5, 3), (goblin2.CurrentGridPos.x, goblin2.CurrentGridPos.y));
        Assert.NotEqual((6, 1), (goblin1.CurrentGridPos.x, goblin1.CurrentGridPos.y));
        Assert.InRange(BattleUtils.Distance(goblin1.CurrentGridPos, new GridPos(6, 1)), 1, 2);
        Assert.DoesNotContain("-Goblin1 uses", TestGame.Log);
    }
}
