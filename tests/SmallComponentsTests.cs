// The small components the scenes use, through the player's examples where no scene holds them.
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallComponentsTests
{
    /// <summary>
    /// Lines trims each log line so the assertions can compare whole lines exactly.
    /// </summary>
    static string[] Lines() => TestGame.Log.Split('\n').Select(l => l.Trim()).ToArray();

    [Fact]
    public void CameraUtilsSetsTheSizeFromPaddingTweensZoomsAndSnapsBack()
    {
        TestGame.Boot();
        TestGame.Run("example camera 100");
        var log = Lines();
        // The visible width is 2 × size × 1920/1080. For example, 2 × 504 × 16/9 = 1792, and a
        // zoomed size of 384 gives 1365.33.
        Assert.Contains("padding 100: camera at (0, 0), size 504, visible width 1792", log);
        Assert.Contains("ZoomIn (300, 150): camera at (100, 50), size 384, visible width 1365.33", log);
        Assert.Contains("ResetToDefaultPosition (tweened): camera at (0, 0), size 504, visible width 1792", log);
        Assert.Contains("ZoomInOnPosition (100, 50): camera at (100, 50), size 384, visible width 1365.33", log);
        Assert.Contains("reset complete at once (not zoomed)", log);
        Assert.Contains("after the shake: camera at (0, 0), size 504, visible width 1792", log);
        // The first line logged while shaking must not show the camera at rest.
        Assert.DoesNotContain("camera at (0, 0)", log.First(l => l.StartsWith("shaking")));
    }

    [Fact]
    public void CustomLogShowsAndClearsOneTypeOfLog()
    {
        TestGame.Reset();
        // Asking for a type with no entries only warns. After one entry, ShowLog prints just that
        // message; after ClearLog it prints nothing at all.
        CustomLog.ShowLog("BATTLE");
        Assert.Contains("Warning: No log exists for that value!", TestGame.Log);
        CustomLog.Log(CustomLogType.BATTLE, "ProcessEnemyTurns");
        TestGame.ClearLog();
        CustomLog.ShowLog("BATTLE");
        Assert.Equal("ProcessEnemyTurns", TestGame.Log.Trim());
        CustomLog.ClearLog(CustomLogType.BATTLE);
        TestGame.ClearLog();
        CustomLog.ShowLog("BATTLE");
        Assert.Equal("", TestGame.Log);
    }

    [Fact]
    public void LocalTextShowsItsKeyTranslatedAndAnAnimationEventDestroysItsObject()
    {
        TestGame.Boot();
        // Both examples run in one call, and each is checked by its own log line.
        TestGame.Run("example localtext ui-play", "example destroyer 0.5");
        Assert.Contains("LocalText \"ui-play\" shows \"Play\"", Lines());
        Assert.Contains("destroyed by its animation event after 30 frames", Lines());
    }

    [Fact]
    public void TheTimeScaleIndependentWaitCountsRealTimeAndStopsWhileTheGameIsPaused()
    {
        TestGame.Boot();
        TestGame.Run("example timescale 1");
        var log = Lines();
        // At time scale 0 each frame still counts a real-time delta of about 1/60 s. The wait took
        // 91 frames, which is 1.52 s; without the 30 paused frames, 61 frames are about 1.02 s,
        // just over the 1 s asked for.
        Assert.Contains("timeScale 0: real-time delta 0.0167", log);
        Assert.Contains("game paused for 30 frames: delta 0", log);
        Assert.Contains("wait of 1s ended after 91 frames (1.52s of frames, 30 of them paused)", log);
    }

    [Fact]
    public void TheKinematicShadowBuildsAHiddenCopyStripsTheOriginalAndCopiesPosesBack()
    {
        TestGame.Boot();
        TestGame.Run("example shadow");
        var log = Lines();
        // The copy is hidden in the hierarchy and keeps the joint anchor. The original arm loses
        // its rigidbody, joint and collider, and takes the pose the copy's arm is moved to.
        Assert.Contains("hidden copy: Character/SkeletonUtility(Clone) (HideInHierarchy), its joint anchor (2, 0, 0)", log);
        Assert.Contains("original arm keeps rigidbody/joint/collider: False/False/False", log);
        Assert.Contains("copy's arm moved to (0.5, -1, 0); original arm now at (0.5, -1, 0)", log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VersionInfoWithoutABuildIdAndFastReverse()
    {
        TestGame.Reset();
        // Version text with no build id gives a ClientVersion of just "web-". FastReverse returns
        // the elements in reverse order.
        VersionInfo.LoadVersionInfo(new TextAsset("7.0"));
        Assert.Equal("7.0", VersionInfo.VersionString);
        Assert.Equal("web-", VersionInfo.ClientVersion);
        Assert.Equal(new[] { 3, 2, 1 }, new[] { 1, 2, 3 }.FastReverse());
    }
}
