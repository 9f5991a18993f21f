/*
 * Loads a battle's level manifest JSON from Resources/LevelManifests, or failing that from a
 * downloaded Manifests bundle named in lowercase. It parses the manifest with the map node id
 * through BattleParser, then signals completion.
 */
using System;
using UnityEngine;

public class ManifestResourceLoader : IResourceLoader {

    private string _manifestFileName;
    private string _mapNode;

    private Action _onLoadComplete;

    private WWW _www;

    public ManifestResourceLoader(string manifestFileName, string mapNode)
    {
        _manifestFileName = manifestFileName;
        _mapNode = mapNode;
    }

    public void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen)
    {
        _onLoadComplete = onLoadComplete;

        TextAsset battleManifest = Resources.Load(string.Format("LevelManifests/{0}", _manifestFileName)) as TextAsset;

        if (battleManifest != null)
        {
            ParseBattleManifest(battleManifest);
        }
        else
        {
            // The bundle name is lowercased, while the asset path inside the bundle keeps the
            // original case of the file name.
            _www = loadingScreen.LoadAssetBundle(string.Format("Manifests/{0}", _manifestFileName.ToLower()), OnManifestBundleLoaded);
        }
    }

    public float GetLoadProgress()
    {
        // Reports 0 when the manifest came from Resources and no download exists.
        return _www == null ? 0 : _www.progress;
    }

    #region Internal Methods

    private void ParseBattleManifest(TextAsset battleManifest)
    {
        BattleParser battleParser = new BattleParser();
        battleParser.ParseBattleConfig(battleManifest.text, _mapNode);

        _onLoadComplete.Invoke();
    }

    private void OnManifestBundleLoaded(AssetBundle assetBundle)
    {
        TextAsset battleManifest = assetBundle.LoadAsset(string.Format("assets/resources/levelmanifests/{0}.json", _manifestFileName), typeof(TextAsset)) as TextAsset;

        ParseBattleManifest(battleManifest);

        // Unloads only after parsing, because Unload(true) also destroys the TextAsset taken from
        // the bundle.
        assetBundle.Unload(true);
    }

    #endregion
}
