/*
 * Supplies the battle environment prefab. It reuses the prefab already in
 * BattleModel.BattleResources when the name matches case-insensitively; otherwise it loads from
 * Resources, and failing that from an environment bundle downloaded through LoadingScreen. The
 * chosen prefab is written back into BattleResources before completion is signalled.
 */
using UnityEngine;
using System;

public class DungeonResourceLoader : IResourceLoader
{
    private string _dungeonName;

    private Action _onLoadComplete;

    private WWW _www;

    public DungeonResourceLoader(string dungeonName)
    {
        _dungeonName = dungeonName;

    }

    public void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen)
    {
        GameObject currentDungeon = BattleModel.BattleResources.dungeonPrefab;

        // The reuse path calls back synchronously and never stores _onLoadComplete.
        if (currentDungeon != null && currentDungeon.name.ToLower() == _dungeonName.ToLower())
        {
            onLoadComplete.Invoke();
            return;
        }

        _onLoadComplete = onLoadComplete;

        string loadPath = BattleUtils.BuildEnvironmentPath(_dungeonName)+"/"+_dungeonName;
        Debug.Log(loadPath);
        GameObject dungeon = Resources.Load(loadPath, typeof(GameObject)) as GameObject;

        if (dungeon != null)
        {
            OnDungeonLoaded(dungeon);
        }
        else
        {
            _www = loadingScreen.LoadAssetBundle(string.Format("Environments/{0}", _dungeonName), OnDungeonBundleLoaded);
        }
    }

    public float GetLoadProgress()
    {
        // Reports 0 for reused or Resources loads, since no download exists; the profile's step
        // count covers those.
        return _www == null ? 0 : _www.progress;
    }

    #region Internal Methods

    private void OnDungeonLoaded(GameObject dungeonPrefab)
    {
        BattleResources resources = BattleModel.BattleResources;
        resources.dungeonPrefab = dungeonPrefab;
        // Reassigning the property keeps the change even if BattleResources is a value type.
        BattleModel.BattleResources = resources;

        _onLoadComplete.Invoke();
    }

    private void OnDungeonBundleLoaded(AssetBundle assetBundle)
    {
        // A single fixed key means only one environment bundle is kept; the previous one is
        // unloaded, with its objects, before the new one is stored.
        string bundleName = "Dungeon-Bundle";

        BattleResources resources = BattleModel.BattleResources;

        if (resources.assetBundles == null)
        {
            resources.assetBundles = new System.Collections.Generic.Dictionary<string, AssetBundle>();
        }

        if (resources.assetBundles.ContainsKey(bundleName))
        {
            resources.assetBundles[bundleName].Unload(true);
            resources.assetBundles.Remove(bundleName);
        }

        resources.assetBundles[bundleName] = assetBundle;
        // Inside the bundle, the prefab is addressed by its lowercase asset path, with the name
        // used as both folder and file.
        GameObject dungeon = assetBundle.LoadAsset(string.Format("assets/resources/prefabs/environments/{0}/{1}.prefab", _dungeonName, _dungeonName), typeof(GameObject)) as GameObject;
        OnDungeonLoaded(dungeon);
    }

    #endregion
}
