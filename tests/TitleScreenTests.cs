// The title screen's two Play paths through TitleScreenView.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots a fresh world and checks the title screen's two Play paths: with no node completed, Play
/// starts the 0Tutorial battle, and with node 1 completed it goes to an interactive map at the
/// closer camera size, where a later map load shows no title.
/// </summary>
public class TitleScreenTests
{
    [Fact]
    public void ANewPlayersPlayStartsTheTutorialBattleOnce()
    {
        TestGame.Boot();
        Assert.Equal(810, Camera.main.orthographicSize);
        Assert.False(Object.FindObjectOfType<MetaMap>().Interactive);

        // Two clicks in a row must still log exactly one load of the tutorial battle.
        TestGame.Run("click PlayButton", "click PlayButton");
        Assert.NotNull(TestGame.Find("Canvas/ScreenFader"));
        TestGame.Until(() => Application.loadedLevelName == "Battle" && BattleModel.BattleId == "0Tutorial");

        Assert.Equal("1", BattleModel.NodeId);
        Assert.Equal(GameState.IN_BATTLE, GameModel.CurrenGameState);
        Assert.Single(Regex.Matches(TestGame.Log, "LOAD_STARTED.*to=battle-0Tutorial"));
    }

    [Fact]
    public void APlayerWithNodeOneDoneGoesToTheMapAndLaterVisitsSkipTheTitle()
    {
        TestGame.Boot();
        // Set after boot, while the title screen is already up.
        GameModel.SetNodeCompleted("1");

        TestGame.Run("click Logo", "frames 90");

        Assert.Equal(540, Camera.main.orthographicSize);
        Assert.Equal(GameState.META_MAP, GameModel.CurrenGameState);
        Assert.True(Object.FindObjectOfType<MetaMap>().Interactive);
        Assert.Null(TestGame.Find("TitleScreen"));
        Assert.Contains("snapshot DEFAULT", TestGame.Log);
        Assert.DoesNotContain("to=battle", TestGame.Log);

        // A second map load must not bring back the title.
        Application.LoadLevel("MetaMap");
        TestGame.Frames(5);
        Assert.Null(TestGame.Find("TitleScreen"));
        Assert.Equal(540, Camera.main.orthographicSize);
    }
}
