/*
 * One load target: its id, whether it needs the loading screen, how it starts, its progress, and
 * its removal step.
 */
using System;

public interface ILoadingProfile
{
    string GetLoadingTargetId();
    bool RequiresLoadingScreen();
    void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete);
    float GetLoadingProgress();
    void OnLoadingScreenRemoved();
}
