// Buffs and status effects.
using System.Linq;
using UnityEngine;
using Xunit;

public class BuffTests
{
    /// <summary>
    /// The UI row holding the buffs the player can drag.
    /// </summary>
    static GameObject Bar => TestGame.Find("BuffGroup");

    static void StartWithBuffs(params string[] buffs)
    {
        TestGame.Boot();
        TestGame.Run("console UnlockAllBuffs");
        TestGame.StartBattle("1Forest", "2");
        // Each console-added buff gets 40 frames to settle into the bar before the next one is
        // added.
        foreach (var buff in buffs) { TestGame.Run("console AddBuff " + buff); TestGame.Frames(40); }
    }

    static void Drop(string buff, WarriorView on)
    {
        // Drags the bar's child named after the buff, such as "HealthBuff(Clone)", onto the screen
        // point of the target warrior's tile.
        Engine.Drag(Bar.transform.Find(buff + "Buff(Clone)").gameObject, TestGame.Tile(on.CurrentGridPos.x, on.CurrentGridPos.y));
        TestGame.Frames(60);
    }

    [Fact]
    public void EachBuffKindDroppedOnItsTargetHealsFillsManaDamagesOrSetsAnEffect()
    {
        StartWithBuffs("Health", "Mana", "Mana", "Bomb", "Poison", "Freeze");
        var (knight, goblin1, goblin2) = (TestGame.Warrior("Knight"), TestGame.Warrior("Goblin1"), TestGame.Warrior("Goblin2"));

        knight.Stats.Health = 10;
        Drop("Health", knight);
        // The heal is 40% of max health, rounded. With a max of 50 it is 20, so health goes from
        // 10 to 30.
        int heal = Mathf.RoundToInt(knight.Stats.MaxHealth * 0.4f);
        Assert.Equal(10 + heal, knight.Stats.Health);
        Assert.Contains("Player used HealthBuff on Knight", TestGame.Log);

        Drop("Mana", knight);
        Assert.Equal(1, knight.Stats.Mana);
        Drop("Mana", knight);
        Assert.NotNull(Bar.transform.Find("ManaBuff(Clone)"));

        Drop("Bomb", goblin2);
        TestGame.Frames(60);
        // The bomb's 20 damage comes off full health, and the extra 60 frames let it land.
        Assert.Equal(goblin2.Stats.MaxHealth - 20, goblin2.Stats.Health);
        Assert.Contains("--Goblin2 takes 20 damage!", TestGame.Log);

        Drop("Poison", goblin1);
        Drop("Freeze", goblin2);
        Assert.Equal(new[] { StatusEffect.POISONED }, goblin1.Stats.StatusEffects.Select(e => e.type));
        Assert.Equal(new[] { "ManaBuff(Clone)" }, Bar.GetComponentsInChildren<DraggableBuff>().Select(b => b.name));

        Engine.Click(TestGame.Find("EndTurnButton"));
        TestGame.PlayerTurn();
        // Poison takes 6 health from Goblin1 once the enemy turn has passed.
        Assert.Equal(goblin1.Stats.MaxHealth - 6, goblin1.Stats.Health);
        // The frozen Goblin2 stays at row 3, column 5, and its effect is gone by the next player
        // turn.
        Assert.Same(goblin2, BattleModel.GridController.GetMatrixByType(MatrixType.WARRIOR_MATRIX)[3][5]);
        Assert.Empty(goblin2.Stats.StatusEffects);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OffensiveBuffsTargetEnemiesAFullBarTakesNoMoreADropFillsRoomAndEffectsLastTheirTurns()
    {
        StartWithBuffs("Poison", "Atk", "Bomb", "Def", "Move", "Freeze", "Health");
        // Seven buffs were added but the bar keeps six, so the seventh (Health) is refused and no
        // more can be created.
        Assert.Equal(6, Bar.transform.childCount);
        Assert.False(BattleModel.BattleBuffs.CanCreateBuff);
        var offensive = Bar.GetComponentsInChildren<DraggableBuff>().Where(b => b.IsOffensiveBuff()).Select(b => b.name);
        Assert.Equal(new[] { "PoisonBuff(Clone)", "BombBuff(Clone)", "FreezeBuff(Clone)" }, offensive);

        var poison = Bar.transform.GetChild(0).GetComponent<DraggableBuff>();
        BuffDragHandler.StartDraggingBuff(poison);
        // Dragging poison highlights two enemy tiles as targets. Hovering at (6, 1) then adds an
        // area highlight in column 6.
        Assert.Equal(2, BattleModel.Highlights.Count(h => h.TileType == TileTypeEnum.TargetHighlight));
        BuffDragHandler.Update(TestGame.Tile(6, 1));
        Assert.Single(BattleModel.Highlights, h => h.TileType == TileTypeEnum.AOEHighlight && h.CurrentGridPos.x == 6);
        // The release lands far from every tile, and poison is still first in the bar, since Atk
        // is read next as child 1.
        BuffDragHandler.OnBuffRelease(new Vector2(9999, 9999));
        var atk = Bar.transform.GetChild(1).GetComponent<DraggableBuff>();
        BuffDragHandler.StartDraggingBuff(atk);
        Assert.Equal(2, BattleModel.Highlights.Count(h => h.TileType == TileTypeEnum.WalkableHighlight));
        // Atk is used on the knight at (0, 1), leaving five buffs. The dropped health buff then
        // becomes child 5.
        BuffDragHandler.OnBuffRelease(TestGame.Tile(0, 1));

        // With room in the bar again, a goblin's certain first drop (a health buff) flies in.
        BattleModel.Waves[0].enemies.ForEach(e => e.itemDropData[0].dropChance = 1);
        var goblin = TestGame.Warrior("Goblin1");
        goblin.Stats.Health = 1;
        SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(TestGame.Warrior("Archer"), goblin.CurrentGridPos));
        SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
        TestGame.Frames(200);
        Assert.False(goblin.gameObject.activeSelf);
        Assert.Equal("HealthBuff(Clone)", Bar.transform.GetChild(5).name);

        var (knight, goblin2) = (TestGame.Warrior("Knight"), TestGame.Warrior("Goblin2"));
        // Reads the battle engine's private status-effect controller by its field name.
        var effects = TestGame.Get<StatusEffectController>(Object.FindObjectOfType<BattleEngine>(), "_statusEffectController");
        effects.ApplyStatusEffect(new StatusEffectValues { type = StatusEffect.FROZEN, duration = 1 }, goblin2);
        // A one-turn freeze makes the first enemy tick return Goblin2 and the second tick return
        // no one.
        Assert.Contains(goblin2, effects.TickStatusEffects(BattleModel.Enemies));
        Assert.Empty(effects.TickStatusEffects(BattleModel.Enemies));
        effects.TickStatusEffects(BattleModel.Players);
        // Each player tick lowers the knight's ATTACK_UP duration: one tick leaves 1, and the next
        // removes the effect.
        Assert.Equal(1, knight.Stats.StatusEffects.Single(e => e.type == StatusEffect.ATTACK_UP).duration);
        effects.TickStatusEffects(BattleModel.Players);
        Assert.Empty(knight.Stats.StatusEffects);
        Assert.Empty(Engine.Errors);
    }
}
