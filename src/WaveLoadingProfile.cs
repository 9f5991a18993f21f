/*
 * Moves to the next wave by reloading the Battle scene with the loading screen canvas hidden,
 * setting up the battle engine and running the wave-transition triggers. After the screen is
 * removed, it runs the wave-start triggers and starts the battle. Only the scene load is ever
 * counted, so progress peaks at half. Completion still goes ahead, because profiles without a
 * visible screen skip LoadingScreen's wait for full progress.
 */
using System;
using UnityEngine;

public class WaveLoadingProfile : ILoadingProfile
{
    /// <summary>
    /// Two items are budgeted, but only one is ever counted, so progress stops at 0.5.
    /// </summary>
    private const int ITEMS_TO_LOAD = 2;

    private int _itemsLoaded;
    private float _progressPerItem;

    private IResourceLoader _itemLoading;

    private LoadingScreen _loadingScreen;
    private Action _onLoadComplete;

    private int _waveToLoad;
    private bool _revived;
    private bool _checkingTriggers;

    public WaveLoadingProfile(int wave, bool revived = false)
    {
        _waveToLoad = wave;
        _revived = revived;
    }

    #region ILoadingProfile implementation

    public float GetLoadingProgress()
    {
        // Example: once the scene is loaded, _itemsLoaded is 1 and the loader is null, giving 0.5.
        float progress = _itemsLoaded * _progressPerItem;

        if (_itemLoading != null)
        {
            progress += (_itemLoading.GetLoadProgress()) * _progressPerItem;
        }

        return progress;
    }

    public void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete)
    {
        _itemsLoaded = 0;
        _loadingScreen = loadingScreen;
        _onLoadComplete = onLoadComplete;

        _progressPerItem = 1f / ITEMS_TO_LOAD;

        LoadBattleScene();
    }

    private void LoadBattleScene()
    {
        _itemLoading = new SceneResourceLoader("Battle");
        _itemLoading.LoadAsset(OnSceneLoaded, _loadingScreen);
    }

    public bool RequiresLoadingScreen()
    {
        // Returning false hides the canvas, and it also lets LoadingScreen.OnLoadComplete finish
        // before the shown progress reaches 1.
        return false;
    }

    public void OnLoadingScreenRemoved()
    {
        // Same guard as the map: a synchronous callback during the transition check is ignored,
        // and a later callback or the screen's removal runs the wave start.
        if (!_checkingTriggers)
        {
            FireWaveStartedEvent();

            WaveTrigger trigger = new WaveTrigger();

            trigger.battleId = BattleModel.BattleId;
            trigger.wave = _waveToLoad;

            Action onComplete = delegate()
            {
                GameObject.Find("BattleEngine").GetComponent<BattleEngine>().StartBattle();
            };

            TriggerSystem.CheckTrigger(trigger, TriggerType.ON_WAVE_START, onComplete);
        }
    }

    public string GetLoadingTargetId()
    {
        return "battle-"+BattleModel.BattleId+"-wave-"+_waveToLoad;
    }
    #endregion

    #region Internal Methods

    private void OnSceneLoaded()
    {
        _itemsLoaded++;
        // Cleared so that the finished scene's fraction is not added on top of the count.
        _itemLoading = null;

        BattleEngine battleEngine = GameObject.Find("BattleEngine").GetComponent<BattleEngine>();
        battleEngine.SetupBattle();

        WaveTrigger trigger = new WaveTrigger();

        trigger.battleId = BattleModel.BattleId;
        trigger.wave = _waveToLoad;

        _checkingTriggers = true;
        // The flag is true only while the wave-transition check runs.
        TriggerSystem.CheckTrigger(trigger, TriggerType.ON_WAVE_TRANSITION, OnLoadingScreenRemoved);
        _checkingTriggers = false;

        _onLoadComplete.Invoke();
    }

    private void FireWaveStartedEvent()
    {
        // Uses BattleModel.CurrentWave, not _waveToLoad, and reports the previous wave as won.
        // Example: with CurrentWave 3, wave 2 is completed, sequence wave-2 is closed and wave-3
        // is opened.
        AppEvents.FireWaveCompletedEvent(BattleModel.CurrentWave - 1, "win");
        // Reports "revive" when the profile was built with revived set to true.
        AppEvents.FireWaveStartedEvent(_revived ? "revive" : "new");

        AppEvents.FireSequenceEvent(BattleModel.NodeId, "battle-"+BattleModel.BattleId+"-wave-" + (BattleModel.CurrentWave - 1), false);
        AppEvents.FireSequenceEvent(BattleModel.NodeId, "battle-"+BattleModel.BattleId+"-wave-" + BattleModel.CurrentWave, true);
    }

    #endregion
}
