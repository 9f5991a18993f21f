// Stand-in for the Facebook SDK (global FB): initialises as a device with no Facebook account paired.
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public static class FB
{
    public static bool IsInitialized { get; private set; }

    /// <summary>Completes on the next frame through the callback, as the SDK does once its setup returns.</summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        Debug.Log("FB: Init (no Facebook account on this device)");
        Engine.Post(() =>
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        });
    }

    public static void ActivateApp() => Debug.Log(IsInitialized ? "FB: ActivateApp" : "FB: ActivateApp ignored, SDK not initialised");
}
