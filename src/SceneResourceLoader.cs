/*
 * Starts an asynchronous scene load and reports its progress. Completion is noticed only when
 * GetLoadProgress is polled, so the callback fires from that poll.
 */
using System;
using UnityEngine;

public class SceneResourceLoader : IResourceLoader {

    private string _sceneName;

    private AsyncOperation _loadOperation;

    private Action _onLoadComplete;

    public SceneResourceLoader(string sceneName)
    {
        _sceneName = sceneName;
    }

    public void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen)
    {
        _onLoadComplete = onLoadComplete;
        _loadOperation = Application.LoadLevelAsync(_sceneName);
    }

    public float GetLoadProgress()
    {
        // Clearing the callback makes it fire once, even though polling continues after the load
        // is done.
        if (_loadOperation.isDone && _onLoadComplete != null)
        {
            _onLoadComplete.Invoke();
            _onLoadComplete = null;
        }

        return _loadOperation.progress;
    }
}
