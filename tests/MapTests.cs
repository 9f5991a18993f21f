// The map's node states and the level detail pop-up, from a save with node "1" completed.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Text reads the UI Text at a path. A missing object makes the GetComponent call fail rather
    /// than return null.
    /// </summary>
    static string Text(string path) => TestGame.Find(path).GetComponent<Text>().text;

    [Fact]
    public void FromASaveWithNodeOneDoneTheNextNodesGoStartsItsBattle()
    {
        // The save is written with node 1 completed, then the game is booted again keeping the
        // save, so the map state comes only from the saved file.
        TestGame.Boot();
        GameModel.SetNodeCompleted("1");
        TestGame.Boot(keepSave: true);
        TestGame.Run("click PlayButton", "frames 90");
        Assert.NotNull(TestGame.Find("Node1/Completed"));
        Assert.NotNull(TestGame.Find("Node2/Open"));
        Assert.NotNull(TestGame.Find("Node3/Locked"));

        // The tap at (600, -100) hits no node, so no pop-up opens. The tap at (-600, -200) opens
        // node 1's pop-up.
        TestGame.Run("tap 600 -100");
        Assert.Null(TestGame.Find("LevelDetailPopUp"));
        TestGame.Run("tap -600 -200");
        Assert.Equal("Training Field", Text("LevelDetailPopUp/BattleName"));

        // Node 2's pop-up shows its battle's name, its wave count of 2 and its recommended level
        // of 2.
        TestGame.Run("tap 0 100");
        Assert.Equal("Wolf Forest", Text("LevelDetailPopUp/BattleName"));
        Assert.Equal("Waves: 2", Text("LevelDetailPopUp/Waves"));
        Assert.Equal("Recommended level: 2", Text("LevelDetailPopUp/Level"));
        // Clicking the pop-up starts loading at once. The wait holds until the Battle scene is
        // loaded and the battle-started line names 1Forest and node 2.
        TestGame.Run("click LevelDetailPopUp");
        Assert.Contains("LOAD_STARTED", TestGame.Log);
        TestGame.Until(() => Application.loadedLevelName == "Battle" && TestGame.Log.Contains("BATTLE_STARTED battle=1Forest node=2"));
        Assert.Contains("AREA_VISITED area=battle-1Forest", TestGame.Log);
    }
}
