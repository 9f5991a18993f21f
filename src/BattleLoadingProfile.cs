/*
 * Loads a battle as a chain of four steps (manifest, Battle scene, environment prefab, warriors),
 * where each step is started from the previous step's completion callback through
 * LoadNextResource. Progress is the number of finished steps times a quarter, plus the active
 * loader's own fraction of a quarter. When the warriors finish, it builds player stats, sets up
 * the battle engine and reports completion. Once the loading screen is gone, it fires analytics
 * and runs the wave-1 start triggers before starting the battle. BeginLoad must run before
 * GetLoadingProgress, because _itemLoading is only set from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleLoadingProfile : ILoadingProfile
{
    /// <summary>
    /// Must equal the number of LoadNextResource calls in the chain, which is four here, so that
    /// the finished steps add up to a progress of 1.
    /// </summary>
    private const int ITEMS_TO_LOAD = 4;

    private int _itemsLoaded;
    private float _progressPerItem;

    private IResourceLoader _itemLoading;

    private LoadingScreen _loadingScreen;
    private Action _onLoadComplete;

    private string _battleId;
    private string _mapNodeId;
    private string _battleStatus;

    public BattleLoadingProfile(string battleID, string mapNodeId, string battleStatus)
    {
        _battleId = battleID;
        _mapNodeId = mapNodeId;
        _battleStatus = battleStatus;
    }

    public void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete)
    {
        _itemsLoaded = 0;
        _loadingScreen = loadingScreen;
        _onLoadComplete = onLoadComplete;

        _progressPerItem = 1f / ITEMS_TO_LOAD;

        LoadManifest();
    }

    public float GetLoadingProgress()
    {
        // Example: two steps done and the dungeon loader at 0.4 gives 2*0.25 + 0.4*0.25 = 0.6.
        // After the last step, the warrior loader's fraction is no longer added, so the value stops
        // at 1.
        return (_itemsLoaded * _progressPerItem) + (_itemsLoaded < ITEMS_TO_LOAD ? _itemLoading.GetLoadProgress() * _progressPerItem : 0);
    }

    public bool RequiresLoadingScreen()
    {
        return true;
    }

    public void OnLoadingScreenRemoved()
    {
        FireBattleStartedEvent();

        WaveTrigger trigger = new WaveTrigger();

        trigger.battleId = _battleId;
        trigger.wave = 1;

        // StartBattle runs only when the trigger system calls this back after its wave-start
        // check.
        Action onComplete = delegate()
        {
            GameObject.Find("BattleEngine").GetComponent<BattleEngine>().StartBattle();
        };

        TriggerSystem.CheckTrigger(trigger, TriggerType.ON_WAVE_START, onComplete);
    }

    public string GetLoadingTargetId()
    {
        // Always names wave 1, because a battle load always begins at the first wave.
        return "battle-"+_battleId+"-wave-1";
    }

    private void LoadManifest()
    {
        LoadNextResource(new ManifestResourceLoader(_battleId, _mapNodeId), LoadBattleScene);
    }

    private void LoadBattleScene()
    {
        LoadNextResource(new SceneResourceLoader("Battle"), LoadDungeonPrefab);
    }

    private void LoadDungeonPrefab()
    {
        LoadNextResource(new DungeonResourceLoader(BattleModel.BattleEnvironment), LoadWarriors);
    }

    private void LoadWarriors()
    {
        List<string> warriorsToLoad = new List<string>();

        foreach (PartyMember warrior in GameModel.PartyModel.ActivePartyMembers)
        {
            warriorsToLoad.Add(warrior.name);
        }

        foreach (EnemyBattleData enemy in BattleModel.EnemyTypes)
        {
            warriorsToLoad.Add(enemy.enemyName);
        }

        // Pruning runs before the warrior load, so the cache keeps only the party and enemy names
        // needed for this battle.
        RemoveUnusedWarriorAssets(warriorsToLoad);

        LoadNextResource(new WarriorResourceLoader(warriorsToLoad), OnResourcesLoaded);
    }

    /// <summary>
    /// Keys are gathered into a separate list first, because removing entries from warriorPrefabs
    /// while enumerating its Keys would throw. Unload(true) also destroys objects already loaded
    /// from that bundle.
    /// </summary>
    private void RemoveUnusedWarriorAssets(List<string> requiredWarriors)
    {
        List<string> assetsToRemove = new List<string>();

        if (BattleModel.BattleResources.warriorPrefabs == null)
            return;

        foreach(string key in BattleModel.BattleResources.warriorPrefabs.Keys)
        {
            if (!requiredWarriors.Contains(key))
                assetsToRemove.Add(key);
        }

        foreach (string key in assetsToRemove)
        {
            BattleModel.BattleResources.warriorPrefabs.Remove(key);

            // With no bundle dictionary, the prefabs came from Resources and there is no bundle to unload.
            if(BattleModel.BattleResources.assetBundles != null && BattleModel.BattleResources.assetBundles.ContainsKey(key))
            {
                BattleModel.BattleResources.assetBundles[key].Unload(true);
                BattleModel.BattleResources.assetBundles.Remove(key);
            }
        }
    }

    /// <summary>
    /// Reached only after all four loaders have reported completion.
    /// </summary>
    private void OnResourcesLoaded()
    {
        BattleModel.CreatePlayerStats();
        GameObject.Find("BattleEngine").GetComponent<BattleEngine>().SetupBattle();
        _onLoadComplete.Invoke();
    }

    /// <summary>
    /// _itemLoading is replaced before the load starts, so GetLoadingProgress always reads the
    /// active step. The count is raised before the next step begins, so a finished step's fraction
    /// is not counted twice.
    /// </summary>
    private void LoadNextResource(IResourceLoader resourceToLoad, Action onResourceLoaded)
    {
        _itemLoading = resourceToLoad;

        _itemLoading.LoadAsset(() =>
        {
            _itemsLoaded++;
            onResourceLoaded.Invoke();
        }, _loadingScreen);
    }

    private void FireBattleStartedEvent()
    {
        AppEvents.FireAreaVisitedEvent("battle-" + _battleId);
        AppEvents.FireBattleStartedEvent();

        AppEvents.FireWaveStartedEvent(_battleStatus);
        AppEvents.FireSequenceEvent(BattleModel.NodeId, "battle-" + _battleId, true);
        // Opens sequence events for the battle itself and for wave 0.
        AppEvents.FireSequenceEvent(BattleModel.NodeId, "battle-" + _battleId + "-wave-" + 0, true);
    }
}
