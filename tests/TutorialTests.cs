// The tutorial of the tutorial battle, its one-shot save and the rules its steps rest on.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the 0Tutorial battle's tutorial, reading the message under Canvas/Tutorial and the pointer
/// clones on the canvas. Its steps are moving the Archer, then dragging the buff onto her and using
/// her special; a TutorialProgressEvent advances only when its type and warrior match the current
/// step. Finishing saves Tutorial1Battle under Tutorials_Completed so it does not run again.
/// Leaving while the first step shows restarts it; leaving before that step clears it.
/// </summary>
public class TutorialTests
{
    const string MoveText = "Tap the Archer, then a glowing tile to move.";
    const string DragText = "Drag the buff onto the Archer, then attack a goblin with her special.";
    static string Message() => TestGame.Find("Canvas/Tutorial/Message").GetComponent<Text>().text;
    static bool Shown(string pointer) => TestGame.Find("Canvas/" + pointer + "(Clone)") != null;
    /// <summary>
    /// Reads the battle engine's private turn controller through reflection and waits until it
    /// accepts touches again.
    /// </summary>
    static void Settle() => TestGame.Until(() => TestGame.Get<TurnController>(Object.FindObjectOfType<BattleEngine>(), "_turnController").CanTouch);
    static void Progress(TutorialProgressType type, string value) => SystemModel.EventManager.TriggerEvent(new TutorialProgressEvent(type, value));

    static void TutorialBattle(bool keepSave = false)
    {
        TestGame.Boot(keepSave);
        TestGame.Run("click PlayButton");
        TestGame.PlayerTurn();
        TestGame.Frames(40);
    }

    [Fact]
    public void TheTutorialBattlesTutorialPlaysToItsEndAndIsSaved()
    {
        TutorialBattle();
        Assert.Equal(MoveText, Message());
        Assert.True(Shown("ArrowPointer"));
        TestGame.Frames(120);
        // After 120 frames on the first step, the turn timer is still full.
        Assert.Equal(1, TestGame.Find("TimerGroup/Timer").GetComponent<Image>().fillAmount);

        // The Archer stands at (0, 3); tapping her, then (1, 3), moves her there.
        TestGame.Tap(0, 3);
        TestGame.Tap(1, 3);
        Settle();
        Assert.Equal(DragText, Message());
        Assert.True(Shown("HandPointer"));
        // After 61 frames the first step's arrow pointer is gone, while the hand pointer stays.
        TestGame.Frames(61);
        Assert.False(Shown("ArrowPointer"));

        // The buff goes onto the Archer's new tile; tapping her, then the goblin at (4, 3), uses
        // her special and ends the tutorial.
        Engine.Drag(TestGame.Find("ManaBuff(Clone)"), TestGame.Tile(1, 3));
        TestGame.Frames(1);
        TestGame.Tap(1, 3);
        TestGame.Tap(4, 3);
        TestGame.Until(() => Message() == "" && !Shown("HandPointer"));
        Assert.False(SystemModel.TutorialController.IsTutorialActive());
        Assert.Contains("Tutorial1Battle", PersistanceSystem.GetValueFor("Tutorials_Completed"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnexpectedEventsAreIgnoredADeadWarriorStopsItAndItIsOneShot()
    {
        TutorialBattle();
        // Neither the Knight moving nor a special before the move matches the first step, so the
        // message stays.
        Progress(TutorialProgressType.WARRIOR_MOVED, "Knight");
        Progress(TutorialProgressType.SPECIAL_USED, "Archer");
        Assert.Equal(MoveText, Message());
        Progress(TutorialProgressType.WARRIOR_MOVED, "Archer");
        Assert.Equal(DragText, Message());
        Progress(TutorialProgressType.SPECIAL_USED, "Archer");
        Assert.Equal("", Message());

        // Same save folder: the finished tutorial stays off on a second start.
        TutorialBattle(keepSave: true);
        Assert.Equal("", Message());
        Assert.False(SystemModel.TutorialController.IsTutorialActive());

        TestGame.Boot();
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent("0Tutorial", "1", "new", true));
        TestGame.Until(() => BattleModel.Players != null && Application.loadedLevelName == "Battle");
        // With the Archer at 0 health before the player's turn, the tutorial never starts and is
        // not saved.
        BattleModel.Players.Find(p => p.Stats.WarriorName == "Archer").Stats.Health = 0;
        TestGame.PlayerTurn();
        TestGame.Frames(40);
        Assert.False(Shown("ArrowPointer"));
        Assert.False(SystemModel.TutorialController.IsTutorialActive());
        Assert.DoesNotContain("Tutorial1Battle", PersistanceSystem.GetValueFor("Tutorials_Completed"));
    }

    [Fact]
    public void ATutorialLeftAfterItsFirstStepStartsAgainFromItsFirstStep()
    {
        TutorialBattle();
        Assert.Equal(MoveText, Message());
        TestGame.Run("console SkipBattle");
        TestGame.Until(() => Application.loadedLevelName == "MetaMap" && GameModel.CurrenGameState == GameState.META_MAP, 3000, true);
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent("0Tutorial", "1", "new", true));
        TestGame.Until(() => Application.loadedLevelName == "Battle" && Message() != "", 6000, true);
        Assert.Equal(MoveText, Message());
        Assert.True(Shown("ArrowPointer"));
    }

    [Fact]
    public void LeavingTheBattleBeforeTheFirstStepClearsTheTutorial()
    {
        TestGame.Boot();
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent("0Tutorial", "1", "new", true));
        TestGame.Until(() => TestGame.Find("ConversationView/Line")?.GetComponent<Text>().text.Length > 0);

        // Skipping the intro returns to the map before the first step appears, and no pointer
        // remains after 120 frames.
        TestGame.Run("console SkipIntro");
        TestGame.Until(() => Application.loadedLevelName == "MetaMap");
        TestGame.Frames(120);
        Assert.False(Shown("ArrowPointer"));
        Assert.False(SystemModel.TutorialController.IsTutorialActive());
        Assert.Empty(Engine.Errors);
    }
}
