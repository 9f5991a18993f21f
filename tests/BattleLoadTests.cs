// Load a battle and lay out its board.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleLoadTests
{
    /// <summary>
    /// The matrices are indexed row first, so At(type, 3, 0) reads column 3 of row 0. An empty
    /// cell, or an entry that is not a Component, gives null.
    /// </summary>
    static string At(MatrixType type, int x, int y) => (BattleModel.GridController.GetMatrixByType(type)[y][x] as Component)?.name;

    [Fact]
    public void ABattleFromTheMapLaysOutItsFirstWaveAndASecondBattleReusesTheCachedWarriors()
    {
        TestGame.Boot();
        TestGame.StartBattle("1Forest", "2");

        Assert.Equal(new Color(0.3f, 0.5f, 0.3f, 1), Camera.main.backgroundColor);
        Assert.Equal("Forest_border_a(Clone)", TestGame.Find("BattleView/Borders").transform.GetChild(0).name);
        Assert.Equal(4, TestGame.Find("BattleView/Shadows").transform.childCount);
        Assert.Equal(35, TestGame.Find("GridView/Board").GetComponentsInChildren<FloorTileView>().Length);
        Assert.Equal("wall(Clone)", At(MatrixType.WALL_MATRIX, 3, 0));
        Assert.Equal("wall(Clone)", At(MatrixType.WALL_MATRIX, 3, 4));
        Assert.Equal("trap(Clone)", At(MatrixType.TRAP_MATRIX, 3, 2));
        Assert.Equal("breakable(Clone)", At(MatrixType.BREAKABLE_MATRIX, 2, 1));
        // Players start in column 0 and goblins on the right, at columns 6 and 5. The pairs are
        // (x, y), so Goblin2 sits at column 5, row 3.
        Assert.Equal(new[] { "Knight", "Archer", "Goblin1", "Goblin2" }, new[] { (0, 1), (0, 3), (6, 1), (5, 3) }.Select(p => At(MatrixType.WARRIOR_MATRIX, p.Item1, p.Item2)));
        Assert.Equal(2, BattleModel.Enemies[1].Stats.Level);
        Assert.True(BattleModel.Enemies.All(e => e.SkeletonAnimation.skeleton.FlipX) && BattleModel.Players.All(p => !p.SkeletonAnimation.skeleton.FlipX));
        Assert.Equal(4, GameObject.Find("Canvas").GetComponentsInChildren<WarriorStatusBar>(true).Length);
        Assert.Equal(3, BattleModel.PlayerMovesRemaining);
        var log = TestGame.Log;
        // The failure message is the whole log. Battle start must come before the wave-start
        // trigger, and the trigger before the wave's mixer snapshot.
        Assert.True(log.IndexOf("BATTLE_STARTED battle=1Forest node=2") < log.IndexOf("trigger ON_WAVE_START") && log.IndexOf("trigger ON_WAVE_START") < log.IndexOf("snapshot LEVEL_WAVE1"), log);

        // The tutorial needs no wolf: the cached knight, archer and goblin are kept and the wolf is
        // pruned, though no bundle was loaded.
        var knight = BattleModel.BattleResources.warriorPrefabs["Knight"];
        TestGame.StartBattle("0Tutorial", "1");
        Assert.Equal(new[] { "Archer", "Goblin", "Knight" }, BattleModel.BattleResources.warriorPrefabs.Keys.OrderBy(k => k));
        // Same instance, so the cached knight prefab was reused and not loaded again.
        Assert.Same(knight, BattleModel.BattleResources.warriorPrefabs["Knight"]);
        Assert.Equal("Goblin2", At(MatrixType.WARRIOR_MATRIX, 4, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABattleWithNoManifestFallsBackToTheBundleAndLogsItsDownloadError()
    {
        TestGame.Boot();
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent("NoSuchBattle", "9", "new", true));
        // The bundle download is a real HTTP request, so its error arrives whenever the request
        // ends, not after a fixed count of frames.
        TestGame.UntilReal(() => TestGame.Log.Contains("WWW download had an error"));

        Assert.Contains("AssetBundles/Manifests/nosuchbattle", TestGame.Log);
        // The failed download leaves the battle scene unloaded.
        Assert.NotEqual("Battle", Application.loadedLevelName);
    }
}
