/*
 * Loads the MetaMap scene, runs the return-to-map triggers once it has loaded, and initialises the
 * map after the loading screen is removed. Progress is the scene loader's own progress.
 */
using System;
using UnityEngine;

public class MapLoadingProfile : ILoadingProfile
{
    IResourceLoader resourceLoader;

    string _battleStatus;

    Action _onLoadComplete;

    bool _checkingTriggers;

    public MapLoadingProfile(string battleStatus = "")
    {
        _battleStatus = battleStatus;
    }

    #region ILoadingProfile implementation

    public float GetLoadingProgress()
    {
        // resourceLoader is set only in BeginLoad, so this must not be called before it.
        return resourceLoader.GetLoadProgress();
    }

    public void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete)
    {
        _onLoadComplete = onLoadComplete;

        resourceLoader = new SceneResourceLoader("MetaMap");

        resourceLoader.LoadAsset(OnSceneLoaded, loadingScreen);
    }

    public bool RequiresLoadingScreen()
    {
        return true;
    }

    public void OnLoadingScreenRemoved()
    {
        // While CheckTrigger is running inside OnSceneLoaded, a synchronous callback here is
        // ignored. A callback that arrives after the flag resets, and the loading screen's own
        // removal call, both run Init.
        if (!_checkingTriggers)
        {
            MetaMap map = GameObject.Find("MetaMap").GetComponent<MetaMap>();
            map.Init();
        }
    }

    public string GetLoadingTargetId()
    {
        return "meta-map";
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Not called from this class. The wave-completed event fires only when a battle status was
    /// given; the default is empty.
    /// </summary>
    public void FireAnalyticEvents()
    {
        if (_battleStatus != string.Empty)
        {
            AppEvents.FireWaveCompletedEvent(BattleModel.CurrentWave, _battleStatus);
        }

        AppEvents.FireAreaVisitedEvent("map");
    }

    private void OnSceneLoaded()
    {
        // The flag is true only for the duration of the trigger check.
        _checkingTriggers = true;
        TriggerSystem.CheckTrigger(new object(), TriggerType.ON_RETURN_TO_MAP, OnLoadingScreenRemoved);
        _checkingTriggers = false;

        _onLoadComplete.Invoke();
    }

    #endregion
}
