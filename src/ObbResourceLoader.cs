/*
 * A startup step for downloading an expansion file. Because RequiresObbDownload returns false, it
 * always completes at once with progress 1. When a download does run, completion is found by
 * polling in GetLoadProgress.
 */
using UnityEngine;
using System;

public class ObbResourceLoader : IResourceLoader {

    private float _loadProgress;
    private bool _loadingObb;
    private string _expansionPath;

    private Action _onLoadComplete;

    public ObbResourceLoader() { }

    public void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen)
    {
        _onLoadComplete = onLoadComplete;

        if (RequiresObbDownload())
        {
            _loadingObb = true;
            GooglePlayDownloader.FetchOBB();
            return;
        }

        HandleLoadComplete();
    }

    public float GetLoadProgress()
    {
        // Completion is detected only while progress is polled, once a main OBB path becomes
        // available.
        if (_loadingObb && GooglePlayDownloader.GetMainOBBPath(_expansionPath) != null)
        {
            HandleLoadComplete();
        }

        return _loadProgress;
    }

    #region Internal Methods

    private bool RequiresObbDownload()
    {
        return false;
    }

    private void HandleLoadComplete()
    {
        _loadProgress = 1;

        _onLoadComplete.Invoke();
    }

    #endregion
}
