// The debug console's cheats, one family a test, typed through the console stand-in into
// Cheats. TestS3Battle and LoadS3Warriors need a server and are played in the player only.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CheatTests
{
    /// <summary>
    /// Clearing the shared log before the console line runs means the returned text holds only this
    /// cheat's output, so an assertion can't match a line left over from an earlier cheat.
    /// </summary>
    static string Cheat(string line)
    {
        TestGame.ClearLog();
        TestGame.Run("console " + line);
        return TestGame.Log;
    }

    /// <summary>
    /// Each user's save is a JSON file named after the user inside TestGame.SaveDir. The default
    /// user's file is the one read after cheats that save.
    /// </summary>
    static string Save(string user = "default") => Path.Combine(TestGame.SaveDir, user + ".json");

    [Fact]
    public void PlainCheatsChangeGoldAndRunTheirEffects()
    {
        TestGame.Boot();
        Assert.Contains("You cheated!", Cheat("CheatTest"));

        // Adding 50 is expected to give 150, so the booted save starts at 100 gold. Taking 500
        // from 150 must stop at 0 rather than go negative, and the default save must hold that 0.
        Cheat("IncrementCurrency 50");
        Assert.Equal(150, GameModel.CurrencyModel.Gold);
        Cheat("DecrementCurrency 500");
        Assert.Equal(0, GameModel.CurrencyModel.Gold);
        Assert.Contains("\"Player_Gold\": \"0\"", File.ReadAllText(Save()));
        // The expected text echoes the cheat's arguments: a delay of 10 and the quoted message.
        Assert.Contains("Device Size: 1920x1080", Cheat("DisplayAndroidInfo"));
        Assert.Contains("scheduled 5 in 10s: Come back", Cheat("TestNotification 10 \"Come back\""));
        Assert.Contains("[mixer] snapshot LEVEL_END", Cheat("TransitionSnapshot LEVEL_END"));

        // With no arguments, the camera leaves its rest position (0, 0, -10) within 10 frames and
        // is back on it 60 frames later.
        Cheat("ShakeCamera");
        TestGame.Frames(10);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        TestGame.Frames(60);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        // With explicit arguments, the camera must be more than one unit from rest after 5 frames.
        Cheat("ShakeCamera 0.2 50 5 45");
        TestGame.Frames(5);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -10), Camera.main.transform.position) > 1);
    }

    [Fact]
    public void ConversationAndTriggerCheatsStartTheirConversations()
    {
        TestGame.Boot();
        // Line is null while no conversation view is found. Shows waits for the expected line,
        // skips the conversation and checks that the view has gone, so each step below starts with
        // no conversation open.
        string Line() => TestGame.Find("ConversationView/Line")?.GetComponent<UnityEngine.UI.Text>().text;
        void Shows(string line) { TestGame.Until(() => Line() == line); Cheat("SkipConversation"); Assert.Null(Line()); }

        // With no name, the console is hidden and the training-field conversation plays.
        Assert.Contains("console hidden", Cheat("PlayConversation"));
        Shows("Goblins on the training field again. Stay behind me.");
        Cheat("PlayConversation ForestEnd");
        Shows("That was only the pack. Something bigger is howling.");
        // A matching trigger reports its action count and starts its conversation. ON_WAVE_END for
        // wave 2 logs no trigger line at all, and an unknown type name is refused with a message
        // naming the TriggerType enum.
        Assert.Contains("trigger ON_WAVE_START: 1 action(s)", Cheat("TestWaveTrigger ON_WAVE_START 1Forest 1"));
        Shows("The wolves have moved into the forest.");
        Assert.Contains("trigger ON_RETURN_TO_MAP: 1 action(s)", Cheat("TestMapNodeTrigger ON_RETURN_TO_MAP 2"));
        Shows("That was only the pack. Something bigger is howling.");
        Assert.DoesNotContain("trigger", Cheat("TestWaveTrigger ON_WAVE_END 1Forest 2"));
        Assert.Contains("must be TriggerType", Cheat("TestMapNodeTrigger ON_NOTHING 2"));
    }

    [Fact]
    public void MapAndSaveCheatsChangeTheMapAndTheSaveFiles()
    {
        TestGame.Boot();
        // Completing node 1 shows it as completed and opens node 2. UnlockAllMapNodes hides the
        // console and opens node 3 too.
        Cheat("SetNodeCompleted 1");
        Assert.NotNull(TestGame.Find("Node1/Completed"));
        Assert.NotNull(TestGame.Find("Node2/Open"));
        Assert.Contains("console hidden", Cheat("UnlockAllMapNodes"));
        Assert.NotNull(TestGame.Find("Node3/Open"));

        // Loaded JSON replaces the completed nodes and the gold, and both are written to the
        // default save.
        Cheat("LoadSaveFromJSON {\"Completed_Nodes\":\"1,2\",\"Player_Gold\":\"777\"}");
        Assert.Equal(new[] { "1", "2" }, GameModel.CompletedMapNodes);
        Assert.Contains("\"Player_Gold\": \"777\"", File.ReadAllText(Save()));
        // The JSON is cut off, and the next save, forced by IncrementCurrency, must still hold
        // nodes "1,2". This shows the bad load changed nothing.
        Cheat("LoadSaveFromJSON {\"Player_Gold\":");
        Cheat("IncrementCurrency 1");
        Assert.Contains("\"Completed_Nodes\": \"1,2\"", File.ReadAllText(Save()));

        // DeleteSaveData with a user name requests a quit and removes only that user's file,
        // keeping the default save. With no name, every file in the save folder is removed.
        File.WriteAllText(Save("other"), "{}");
        Cheat("DeleteSaveData other");
        Assert.True(Engine.QuitRequested);
        Assert.False(File.Exists(Save("other")));
        Assert.True(File.Exists(Save()));
        Cheat("DeleteSaveData");
        Assert.Empty(Directory.GetFiles(TestGame.SaveDir));
    }

    [Fact]
    public void PartyCheatsSetTheTeamLevelsAndBuffs()
    {
        TestGame.Boot();
        // SetParty replaces the active members in the order given and saves their names
        // comma-joined in that order.
        Cheat("SetParty Mage");
        Assert.Equal(new[] { "Mage" }, GameModel.PartyModel.ActivePartyMembers.Select(m => m.name));
        Cheat("SetParty Knight Archer Mage");
        Assert.Contains("\"Active_Party_Members\": \"Knight,Archer,Mage\"", File.ReadAllText(Save()));

        // Only the Archer, the second member, changes to level 4 with 10 experience. The unknown
        // name leaves every member at (1, 0).
        Cheat("UpdateWarrior Archer 4 10");
        Cheat("UpdateWarrior Nobody 5 20");
        Assert.Equal(new[] { (1, 0), (4, 10), (1, 0) }, GameModel.PartyModel.ActivePartyMembers.Select(m => (m.currentLevel, m.experience)));

        Cheat("UnlockAllBuffs");
        // The unlocked buffs are expected in this exact order.
        Assert.Equal(new[] { "manabuff", "healthbuff", "atkbuff", "poisonbuff", "freezebuff", "bombbuff", "defbuff", "invinciblebuff", "movebuff" }, GameModel.UnlockedBuffs);
    }

    [Fact]
    public void BattleCheatsAddBuffsLogTheGridOpenWindowsAndSkipAWaveAndTheBattle()
    {
        TestGame.Boot();
        Cheat("UnlockAllBuffs");
        TestGame.StartBattle("1Forest", "2");

        // Map-only cheats are refused once a battle is running, and an unknown buff name is
        // refused with a message naming the CheatBuff enum.
        Assert.Contains("This cheat can only be performed on the map!", Cheat("UnlockAllMapNodes"));
        Assert.Contains("must be CheatBuff", Cheat("AddBuff Nothing"));
        // After 60 frames the three buffs exist as clones, in the order they were added.
        foreach (var buff in new[] { "Health", "Poison", "Mana" }) Cheat("AddBuff " + buff);
        TestGame.Frames(60);
        Assert.Equal(new[] { "HealthBuff(Clone)", "PoisonBuff(Clone)", "ManaBuff(Clone)" }, BattleModel.BattleBuffs.BuffInstances.Select(b => b.name));

        // Each grid row prints one cell per column. This row holds 1 in its first column and 2 in
        // its seventh.
        Assert.Contains("[1, 0, 0, 0, 0, 0, 2, ]", Cheat("LogGridState WARRIOR_MATRIX"));

        // Opening a window logs its sound at once, and its clone sits under Canvas 30 frames
        // later.
        Assert.Contains("ui_battle_lost", Cheat("OpenUIWindow BATTLE_LOST"));
        TestGame.Frames(30);
        Assert.NotNull(TestGame.Find("Canvas/BattleLost(Clone)"));

        // After SkipWave the wait holds until wave index 1 is running with player moves available.
        // SkipBattle must then return to MetaMap with node 2 completed.
        Cheat("SkipWave");
        TestGame.Until(() => BattleModel.CurrentWave == 1 && BattleModel.PlayerMovesRemaining > 0, talk: true);
        Cheat("SkipBattle");
        TestGame.Until(() => Application.loadedLevelName == "MetaMap");
        Assert.Contains("2", GameModel.CompletedMapNodes);
    }
}
