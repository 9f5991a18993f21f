// Sound, music, the settings window and the party status window.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundSettingsPartyTests
{
    [Fact]
    public void MuteAndPartyChoicesAreSavedAndABattleStartsItsWaveMusic()
    {
        // Node 1 is completed first so the play button opens the map. Music and effects are muted,
        // then Mage and Knight are toggled in the party window.
        TestGame.Boot();
        GameModel.SetNodeCompleted("1");
        TestGame.Run("click PlayButton", "frames 90", "click SettingsButton", "frames 20", "click MusicToggle", "click SfxToggle",
            "click Settings(Clone)/CloseButton", "frames 20", "click PartyStatusButton", "frames 20", "click Mage/ToggleButton", "click Knight/ToggleButton");
        Assert.Contains("[mixer] sfxVolume = -80 dB", TestGame.Log);

        // After a reboot that keeps the save, both mutes are restored and both mixer volumes are
        // set to -80 dB. The party is Archer and Mage, so the Knight's toggle turned it off.
        TestGame.Boot(keepSave: true);
        Assert.True(SystemModel.AudioManager.IsMusicMuted && SystemModel.AudioManager.IsSfxMuted);
        Assert.Contains("[mixer] musicVolume = -80 dB", TestGame.Log);
        Assert.Contains("[mixer] sfxVolume = -80 dB", TestGame.Log);
        Assert.Equal(new[] { "Archer", "Mage" }, GameModel.PartyModel.ActivePartyMembers.ConvertAll(m => m.name));
        // The map plays the DEFAULT snapshot. The 2Cave battle switches to LEVEL_WAVE1 and places
        // only the active members on the board.
        TestGame.Run("click PlayButton", "frames 90");
        Assert.Equal(MusicPreset.DEFAULT, SystemModel.AudioManager.CurrentSnapshot.Name);

        TestGame.StartBattle("2Cave", "3");
        Assert.Equal(MusicPreset.LEVEL_WAVE1, SystemModel.AudioManager.CurrentSnapshot.Name);
        Assert.NotNull(TestGame.Find("GridView/Board/Mage"));
        Assert.Null(TestGame.Find("GridView/Board/Knight"));
    }

    [Fact]
    public void AWarriorThatSetPartyUnlocksKeepsItsStartingLevelAfterARestart()
    {
        TestGame.Boot();
        // The loaded save unlocks only the Knight and the Archer, with the Knight at level 4 and 0
        // experience. SetParty then brings in the Mage.
        TestGame.Run(@"console LoadSaveFromJSON {""Unlocked_Party_Members"":""Knight,Archer"",""Warrior_Levels"":""{\""warriors\"":[{\""name\"":\""Knight\"",\""level\"":\""4\"",\""experience\"":\""0\""}]}""}");
        TestGame.Boot(keepSave: true);
        TestGame.Run("console SetParty Knight Mage");
        // After the second reboot the Mage, second in the party, must still be at level 4 with 320
        // experience.
        TestGame.Boot(keepSave: true);
        var mage = GameModel.PartyModel.ActivePartyMembers[1];
        Assert.Equal(("Mage", 4, 320), (mage.name, mage.currentLevel, mage.experience));
    }

    [Fact]
    public void AWindowClosedTwiceOrReplacedWhileItHidesClosesOnce()
    {
        TestGame.Boot();
        GameModel.SetNodeCompleted("1");
        // Clicking close twice must close the window once. Opening the party window while settings
        // is closing must leave settings gone, the party window open and no errors.
        TestGame.Run("click PlayButton", "frames 90", "click SettingsButton", "frames 20",
            "click Settings(Clone)/CloseButton", "click Settings(Clone)/CloseButton", "frames 20");
        Assert.Null(TestGame.Find("Settings(Clone)"));
        TestGame.Run("click SettingsButton", "frames 20", "click Settings(Clone)/CloseButton", "click PartyStatusButton", "frames 20");
        Assert.Null(TestGame.Find("Settings(Clone)"));
        Assert.NotNull(TestGame.Find("PartyStatus(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EffectsPlayOnTheirOutputsChannelAndAreFoundByUpperCaseNameAfterTheirPrefix()
    {
        TestGame.Boot();
        TestGame.StartBattle("2Cave", "3");
        var audio = SystemModel.AudioManager;
        var battle = UnityEngine.Object.FindObjectOfType<BattleSFX>();
        TestGame.ClearLog();

        // Each played effect logs its channel and name, and the assertion keeps only the text
        // before " (". "VOX_step" is logged on SpineFootsteps like "FTST_step", so the channel
        // comes from the effect found, not from the prefix.
        audio.PlaySoundEffect(UserInterfaceSFX.GetUserInterfaceSoundEffect("ui_battle_lost"));
        audio.PlaySoundEffect(battle.GetFrontEndSfxFromName("breakable"));
        audio.PlaySoundEffect(battle.GetSpineSfxFromName("VOX_roar"));
        audio.PlaySoundEffect(battle.GetSpineSfxFromName("VOX_step"));
        audio.PlaySoundEffect(battle.GetSpineSfxFromName("FTST_step"));
        Assert.Equal(new[] { "[audio] UserInterface: ui_battle_lost", "[audio] Generic: battle_breakable", "[audio] SpineVOX: battle_roar",
            "[audio] SpineFootsteps: battle_step", "[audio] SpineFootsteps: battle_step" }, Array.ConvertAll(TestGame.Log.Trim().Split('\n'), l => l.Split(" (")[0]));
        // "VOX_GROWL" and "Breakable!" match no effect, and each lookup throws
        // KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => battle.GetSpineSfxFromName("VOX_GROWL"));
        Assert.Throws<KeyNotFoundException>(() => battle.GetFrontEndSfxFromName("Breakable!"));
    }
}
