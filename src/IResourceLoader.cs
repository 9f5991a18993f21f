/*
 * Loads an asset, calls back when done, and reports its load progress.
 */
using System;

public interface IResourceLoader
{
    void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen);
    float GetLoadProgress();
}
