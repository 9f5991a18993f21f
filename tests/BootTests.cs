// Start the game and boot to the map.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootsThroughBootstrapToTheTitleWithDataAndANewSave()
    {
        TestGame.Boot();

        Assert.Equal("MetaMap", Application.loadedLevelName);
        Assert.Equal(GameState.TITLE_SCREEN, GameModel.CurrenGameState);
        Assert.NotNull(TestGame.Find("TitleScreen/PlayButton"));
        Assert.NotNull(GameModel.GetConversationModel("Tutorial1"));
        Assert.True(GameModel.Tutorials.ContainsKey("Tutorial1Battle"));
        Assert.Equal(3, GameModel.LevelDetails.Count);
        Assert.NotNull(GameModel.StatFactors);
        Assert.Equal("1.0.0", VersionInfo.VersionString);
        Assert.Equal(new[] { "Knight", "Archer" }, GameModel.PartyModel.ActivePartyMembers.ConvertAll(m => m.name));
        Assert.Equal(100, GameModel.CurrencyModel.Gold);
        // The save file stores gold as a quoted string, not as a JSON number.
        Assert.Contains("\"Player_Gold\": \"100\"", File.ReadAllText(Path.Combine(TestGame.SaveDir, "default.json")));
        var log = TestGame.Log;
        // The failure message is the whole log. Startup must come before the load starts, and the
        // start before its completion.
        Assert.True(log.IndexOf("STARTUP") < log.IndexOf("LOAD_STARTED") && log.IndexOf("LOAD_STARTED") < log.IndexOf("LOAD_COMPLETED"), log);
        Assert.Contains("scheduled", log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AMissingLocaleKeyLogsItsErrorAndShowsTheKey()
    {
        TestGame.Boot();
        // A missing key comes back unchanged as the displayed text, with an error logged.
        Assert.Equal("no-such-key", LocalizationManager.GetText("no-such-key"));
        Assert.Contains("The language key 'no-such-key' could not be found", TestGame.Log);
    }

    [Fact]
    public void ASecondStartRestoresGoldAndNodes()
    {
        TestGame.Boot();
        GameModel.CurrencyModel.IncrementGold(50, "test");
        GameModel.SetNodeCompleted("1");

        // Booting again keeps the save written above, so gold reads 100 + 50 = 150 and node "1"
        // stays completed.
        TestGame.Boot(keepSave: true);

        Assert.Equal(150, GameModel.CurrencyModel.Gold);
        Assert.Contains("1", GameModel.CompletedMapNodes);
    }

    /// <summary>A load whose progress reads 1 before its own completion callback arrives.</summary>
    class LateCallbackProfile : ILoadingProfile
    {
        public System.Action Complete;
        public string GetLoadingTargetId() => "late";
        public bool RequiresLoadingScreen() => true;
        public void BeginLoad(LoadingScreen loadingScreen, System.Action onLoadComplete) => Complete = onLoadComplete;
        public float GetLoadingProgress() => 1;
        public void OnLoadingScreenRemoved() { }
    }

    [Fact]
    public void ALoadCompletedByItsFullBarIgnoresItsLateCallback()
    {
        TestGame.Boot();
        // Counts log lines for this profile's completion only, by its "to=late" target.
        int Completed() => TestGame.Log.Split('\n').Count(l => l.Contains("LOAD_COMPLETED") && l.Contains("to=late"));
        var profile = new LateCallbackProfile();
        SystemModel.LoadingScreen.Load(profile);
        TestGame.Until(() => Completed() == 1);
        // The late callback comes after completion has already been logged once. The 60 frames
        // that follow give a second completion time to appear.
        profile.Complete();
        TestGame.Frames(60);
        Assert.Equal(1, Completed());
        Assert.Empty(Engine.Errors);
    }
}
