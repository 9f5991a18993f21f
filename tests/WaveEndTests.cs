// Waves, winning and losing a battle.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the 1Forest and 0Tutorial battles by killing defenders with single blows, then checks what
/// follows: the next wave, the won window counting gold and card levels up, the lost window with
/// revive for gold or surrender, and what a second Boot on the same save folder reads back.
/// </summary>
public class WaveEndTests
{
    static string Text(string path) => TestGame.Find(path).GetComponent<Text>().text;

    /// <summary>Each defender falls to one blow of the attacker, as a tap on its highlight would give.</summary>
    static void Defeat(WarriorView attacker, params WarriorView[] defenders)
    {
        foreach (var defender in defenders)
        {
            // Health 1 lets a single attack kill the defender.
            defender.Stats.Health = 1;
            SystemModel.EventManager.TriggerEvent(new AttackWarriorEvent(attacker, defender.CurrentGridPos));
            // PLAY_ANIMS plays the combat out, and 120 frames let it finish before the next
            // defender is attacked.
            SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.PLAY_ANIMS));
            TestGame.Frames(120);
        }
    }

    [Fact]
    public void ClearingBothWavesOpensTheWonWindowWhoseGoldAndCardsCountUpThenTheMapShowsTheNodeDone()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var archer = TestGame.Warrior("Archer");
        archer.Stats.Health = 20;
        // Kept so NextTurn can wait for this engine to be destroyed when the next wave loads.
        var engine = TestGame.Find("BattleEngine");
        Defeat(archer, TestGame.Warrior("Goblin1"), TestGame.Warrior("Goblin2"));
        TestGame.NextTurn(engine);
        // Waves count from 0, so 1 is the second wave; the Archer's set health carries over, and
        // Goblin1 returns alongside Wolf2.
        Assert.Equal(1, BattleModel.CurrentWave);
        Assert.Equal(20, TestGame.Warrior("Archer").Stats.Health);
        Assert.NotNull(TestGame.Find("GridView/Board/Wolf2"));
        Assert.Contains("WAVE_COMPLETED battle=1Forest wave=0 status=win", TestGame.Log);
        Assert.Contains("WAVE_STARTED battle=1Forest wave=1 status=new", TestGame.Log);
        Assert.Contains("snapshot LEVEL_WAVE2", TestGame.Log);

        Defeat(TestGame.Warrior("Archer"), TestGame.Warrior("Goblin1"), TestGame.Warrior("Wolf2"));
        TestGame.Until(() => TestGame.Find("BattleWon(Clone)") != null);
        Assert.Contains("snapshot LEVEL_END", TestGame.Log);
        Assert.Contains("BATTLE_COMPLETED", TestGame.Log);
        Assert.Contains("sequence=battle-1Forest state=end", TestGame.Log);
        Assert.Contains("2", GameModel.CompletedMapNodes);
        // Gold counts up from 100 to 150 by the +50 reward, and the first card's level counts up
        // to 2.
        TestGame.Until(() => Text("GoldGroup/GoldText") == "150");
        Assert.Equal("+50", Text("GoldGroup/GoldGained"));
        TestGame.Until(() => TestGame.Find("Cards").transform.GetChild(0).Find("Level").GetComponent<Text>().text == "2");
        TestGame.Until(() => Application.loadedLevelName == "MetaMap" && TestGame.Find("Node2/Completed") != null, 3000, true);

        // Second start on the same save: the Knight's level 2 with 5 experience, the gold and node
        // 2 are all kept.
        TestGame.Boot(keepSave: true);
        var knight = GameModel.PartyModel.ActivePartyMembers[0];
        Assert.Equal((2, 5), (knight.currentLevel, knight.experience));
        Assert.Equal(150, GameModel.CurrencyModel.Gold);
        Assert.Contains("2", GameModel.CompletedMapNodes);
    }

    [Fact]
    public void AWarriorReachingTheLevelCapOnAWinShowsItOnItsCardAndTheWindowGoesOn()
    {
        TestGame.Boot();
        // Knight at level 9 with 880 experience, so this win's +20 takes him to level 10.
        TestGame.Run("console UpdateWarrior Knight 9 880");
        TestGame.StartBattle("1Forest", "2");
        // SkipWave waits for the second wave's turn; the second skip ends the battle.
        TestGame.SkipWave();
        TestGame.Run("console SkipWave");
        TestGame.Until(() => TestGame.Find("BattleWon(Clone)") != null, 3000, true);
        TestGame.Until(() => TestGame.Find("Cards").transform.GetChild(0).Find("Level").GetComponent<Text>().text == "10");
        Assert.Equal("+20", TestGame.Find("Cards").transform.GetChild(0).Find("ExperienceGained").GetComponent<Text>().text);
        TestGame.Until(() => Application.loadedLevelName == "MetaMap", 3000, true);
    }

    [Fact]
    public void APartyDownOffersReviveForGoldWhichReloadsTheWaveOrSurrenderBackToTheMap()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");
        var goblin = TestGame.Warrior("Goblin1");
        Defeat(goblin, TestGame.Warrior("Knight"), TestGame.Warrior("Archer"));
        TestGame.Until(() => TestGame.Find("BattleLost(Clone)") != null);
        Assert.Contains("snapshot LEVEL_END", TestGame.Log);
        Assert.Equal("Revive for 30", Text("ReviveButton/Label"));
        Assert.Equal("100", Text("BattleLost(Clone)/GoldText"));
        TestGame.Frames(60);

        var engine = TestGame.Find("BattleEngine");
        // Revive takes 30 of the 100 gold at once, while the window's gold text steps down toward
        // 70, reading 98 after one frame.
        Engine.Click(TestGame.Find("ReviveButton"));
        Assert.Equal(70, GameModel.CurrencyModel.Gold);
        TestGame.Frames(1);
        Assert.Equal("98", Text("BattleLost(Clone)/GoldText"));
        TestGame.NextTurn(engine);
        Assert.Equal(0, BattleModel.CurrentWave);
        Assert.Contains("WAVE_STARTED battle=1Forest wave=0 status=revive", TestGame.Log);
        // Wave 0 reloads with revive status and its start triggers run again, so ON_WAVE_START
        // appears twice in the log; players return to full health and both goblins are alive.
        Assert.Equal(2, TestGame.Log.Split("trigger ON_WAVE_START").Length - 1);
        Assert.All(BattleModel.Players, p => Assert.Equal(p.Stats.MaxHealth, p.Stats.Health));
        Assert.Equal(2, BattleModel.Enemies.Count(e => e.Stats.Health > 0));

        Defeat(TestGame.Warrior("Goblin2"), TestGame.Warrior("Knight"), TestGame.Warrior("Archer"));
        // A second loss after reviving is ended by surrender: gold stays at 70 and node 2 stays
        // incomplete.
        TestGame.Until(() => TestGame.Find("SurrenderButton") != null);
        TestGame.Frames(60);
        Engine.Click(TestGame.Find("SurrenderButton"));
        TestGame.Until(() => Application.loadedLevelName == "MetaMap" && TestGame.Find("MetaMap") != null, 3000, true);
        Assert.Equal(70, GameModel.CurrencyModel.Gold);
        Assert.DoesNotContain("2", GameModel.CompletedMapNodes);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheTutorialHasNoSurrenderAndWithoutRewardsItsWinGoesStraightToTheMapWithTheExperienceSaved()
    {
        TestGame.Boot();
        TestGame.StartBattle("0Tutorial", "1");
        Defeat(TestGame.Warrior("Goblin1"), TestGame.Warrior("Knight"), TestGame.Warrior("Archer"));
        TestGame.Until(() => TestGame.Find("BattleLost(Clone)") != null);
        // The tutorial's lost window offers only revive.
        Assert.Null(TestGame.Find("SurrenderButton"));
        TestGame.Frames(60);
        var engine = TestGame.Find("BattleEngine");
        Engine.Click(TestGame.Find("ReviveButton"));
        TestGame.NextTurn(engine);

        // This win shows no won window and returns straight to the map; after a restart each
        // member has 30 experience and node 1 is done.
        Defeat(TestGame.Warrior("Knight"), TestGame.Warrior("Goblin1"), TestGame.Warrior("Goblin2"));
        TestGame.Until(() => Application.loadedLevelName == "MetaMap" && TestGame.Find("MetaMap") != null, 3000, true);
        Assert.DoesNotContain("window shown: BATTLE_WON", TestGame.Log);
        Assert.Equal(70, GameModel.CurrencyModel.Gold);
        TestGame.Boot(keepSave: true);
        Assert.Equal(new[] { 30, 30 }, GameModel.PartyModel.ActivePartyMembers.Select(m => m.experience));
        Assert.Contains("1", GameModel.CompletedMapNodes);
    }

    [Fact]
    public void ExperienceCrossesEachLevelThresholdUpToTheCapAndReviveCostsTheLevels()
    {
        TestGame.Boot();
        // Knight at level 10 with 0, Archer at level 1 with 250, and gold down to 50, below the
        // 165 the revive costs.
        TestGame.Run("console UpdateWarrior Knight 10 0", "console UpdateWarrior Archer 1 250", "console DecrementCurrency 50");
        TestGame.StartBattle("1Forest", "2");
        Assert.Equal(165, BattleModel.GoldToRevive);

        // Fills PartyStatsList from experience: the Archer's 250 becomes level 3 with 55 left,
        // while the party model still holds level 1.
        BattleUtils.CalculateTotalWarriorExperience();
        Assert.Equal(new[] { (10, 0), (3, 55) }, BattleModel.PartyStatsList.Select(s => (s.Level, s.Experience)));
        Assert.Equal(1, GameModel.PartyModel.ActivePartyMembers[1].currentLevel);

        Defeat(TestGame.Warrior("Goblin1"), TestGame.Warrior("Knight"), TestGame.Warrior("Archer"));
        TestGame.Until(() => TestGame.Find("BattleLost(Clone)") != null);
        TestGame.Frames(60);
        Assert.False(TestGame.Find("ReviveButton").GetComponent<Button>().interactable);
        // The disabled button takes no gold and the lost window stays.
        Engine.Click(TestGame.Find("ReviveButton"));
        TestGame.Frames(60);
        Assert.Equal(50, GameModel.CurrencyModel.Gold);
        Assert.NotNull(TestGame.Find("BattleLost(Clone)"));
    }
}
