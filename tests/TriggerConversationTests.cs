// Event triggers and conversations (wave start, return to map, the debug bootstrap, matching rules).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts conversations through the event manager and reads ConversationView's Line and Speaker
/// texts. While a line shows the game is paused, and each click on the view moves to the next line.
/// Covers a wave-start conversation, the return-to-map one, a failed background download, one
/// started from a debug bootstrap file, and which triggers TriggerSystem.CheckTrigger matches.
/// </summary>
public class TriggerConversationTests
{
    /// <summary>
    /// Null once the view's Line object is gone, which the tests treat as the conversation having
    /// ended.
    /// </summary>
    static string Line() => TestGame.Find("ConversationView/Line")?.GetComponent<Text>().text;
    static string Speaker() => TestGame.Find("ConversationView/Speaker").GetComponent<Text>().text;
    static void Next() => TestGame.Run("click ConversationView");

    [Fact]
    public void AWaveStartConversationPlaysLineByLineThenTheBattleStarts()
    {
        TestGame.Boot();
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent("0Tutorial", "1", "new", true));
        TestGame.Until(() => !string.IsNullOrEmpty(Line()));

        Assert.Equal("Knight", Speaker());
        Assert.Equal("Goblins on the training field again. Stay behind me.", Line());
        Assert.True(GameModel.IsPaused);
        Assert.Contains("AREA_VISITED area=conversation-Forest", TestGame.Log);
        Assert.True(ConversationResources.BackgroundSprites.ContainsKey("Forest"));
        Next();
        Assert.Equal("Archer", Speaker());
        // Moves stay at 0 while the conversation runs and only appear after the last line, awaited
        // below.
        Assert.Equal(0, BattleModel.PlayerMovesRemaining);
        Next();
        Next();
        Assert.Null(Line());
        Assert.False(GameModel.IsPaused);
        TestGame.Until(() => BattleModel.PlayerMovesRemaining > 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheReturnToMapConversationRunsBeforeTheMapTakesInput()
    {
        TestGame.Boot();
        GameModel.SetNodeCompleted("1");
        TestGame.Run("click PlayButton", "frames 90");
        TestGame.StartBattle("1Forest", "2");

        TestGame.Run("console SkipBattle");
        TestGame.Until(() => Line() == "Back at camp. Rest up, the road goes on.");
        Assert.Equal(GameState.IN_BATTLE, GameModel.CurrenGameState);
        // A tap on the map while the line still shows must not open a level popup, and the state
        // stays IN_BATTLE until the last click.
        TestGame.Run("tap 0 100");
        Assert.Null(TestGame.Find("LevelDetailPopUp"));
        Next();
        Assert.Equal(GameState.META_MAP, GameModel.CurrenGameState);
        Assert.NotNull(TestGame.Find("Node2/Completed"));
    }

    [Fact]
    public void AConversationWhoseBackgroundDownloadFailsStillPlaysAndEnds()
    {
        TestGame.Boot();
        // The Nowhere background cannot be fetched, so UntilReal waits in real seconds for the
        // download to fail; the line still shows and the end callback still runs.
        GameModel.AddConversationModel(new ConversationModel("Lost", "Nowhere", new List<ConversationLine> { new ConversationLine("Knight", "conv-cave-1") }));
        bool ended = false;
        SystemModel.EventManager.TriggerEvent(new StartConversationEvent("Lost", () => ended = true));
        TestGame.UntilReal(() => !string.IsNullOrEmpty(Line()));

        Assert.Equal("It's darker down here. Light the way, Mage.", Line());
        Assert.Contains("Error: WWW download had an error", TestGame.Log);
        Next();
        TestGame.Until(() => ended);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDebugBootstrapStartsItsConversationAndDeletesTheFile()
    {
        const string file = "Assets/Resources/Debug/Bootstrap.json";
        // Reset only, not Boot: the bootstrap file must exist before Program.Start runs.
        TestGame.Reset();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "{\"mode\":\"conversation\",\"id\":\"CaveDepths\"}");
        try
        {
            Program.Start();
            TestGame.Until(() => !string.IsNullOrEmpty(Line()));
            Assert.Equal("It's darker down here. Light the way, Mage.", Line());
            Assert.Equal("Bootstrap", Application.loadedLevelName);
            Assert.False(File.Exists(file));
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void TriggersMatchByTypeWaveAndNode()
    {
        TestGame.Boot();
        var ran = new List<string>();
        // Each accepted check appends its name through the callback, so ran records which checks
        // matched and in what order.
        void Check(object trigger, TriggerType type, string name) => TriggerSystem.CheckTrigger(trigger, type, () => ran.Add(name));
        // Waits for a line, reads it, then skips the rest so the next check starts with no
        // conversation open.
        string Started()
        {
            TestGame.Until(() => !string.IsNullOrEmpty(Line()));
            var line = Line();
            TestGame.Run("console SkipConversation");
            return line;
        }

        // A wave 2 end in 1Forest has no conversation and its callback runs at once; the wave 1
        // start conversation holds its callback until it is skipped.
        Check(new WaveTrigger { battleId = "1Forest", wave = 2 }, TriggerType.ON_WAVE_END, "no wave 2 end");
        Check(new WaveTrigger { battleId = "1Forest", wave = 1 }, TriggerType.ON_WAVE_START, "forest start");
        Assert.Equal(new[] { "no wave 2 end" }, ran);
        Assert.Equal("The wolves have moved into the forest.", Started());
        Assert.Equal(new[] { "no wave 2 end", "forest start" }, ran);

        // Node 3 has no conversation, so its callback runs at once; node 2 has one.
        Check(new MapNodeTrigger { node = "3" }, TriggerType.ON_RETURN_TO_MAP, "no node 3");
        Check(new MapNodeTrigger { node = "2" }, TriggerType.ON_RETURN_TO_MAP, "node 2");
        Assert.Equal("That was only the pack. Something bigger is howling.", Started());
        // A trigger of another type on return to map plays the camp conversation.
        Check(new object(), TriggerType.ON_RETURN_TO_MAP, "map");
        Assert.Equal("Back at camp. Rest up, the road goes on.", Started());
        Assert.Equal(new[] { "no wave 2 end", "forest start", "no node 3", "node 2", "map" }, ran);

        Assert.Empty(Engine.Errors);
    }
}
