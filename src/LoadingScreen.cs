/*
 * A persistent UI component that drives every load. Load fades the screen in, then passes itself
 * to a profile's BeginLoad. Update moves a shown progress value forward by at most
 * PROGRESS_FILL_SPEED per second, never past the profile's reported progress. Profiles that show
 * the screen finish only once that value reaches 1; others finish on their own callback. Loads
 * requested during a load are queued and run back to back under the same fade and analytics load
 * id. It also downloads asset bundles for resource loaders, animates the loading dots and fires
 * started, progress and completed analytics events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    private const string ASSET_BUNDLES_URL = "https://cdn.example/WarriorsRPG-Unity/AssetBundles/";
    /// <summary>
    /// At one unit per second, a full bar takes at least one second.
    /// </summary>
    private const float PROGRESS_FILL_SPEED = 1;
    /// <summary>
    /// The number of frames between dot changes.
    /// </summary>
    private const int DOT_SPEED = 10;

    [SerializeField]
    private Text loadingText;

    private string _loadingDots = string.Empty;

    private float _loadProgress;
    private ScreenFader _fader;

    private bool _loading;

    private int _dotCounter;

    private ILoadingProfile _loadingProfile;

    private List<ILoadingProfile> _loadingProfileQueue = new List<ILoadingProfile>();

    /// <summary>
    /// The most recent bundle request; LoadAssetBundle returns it so loaders can poll its progress.
    /// </summary>
    private WWW _activeWWW;

    private string _currentLocation;
    private string _nextLocation;
    private float _startTime;
    private float _lastEventFiredTime;
    private string _loadId;

    #region Monobehaviour Callbacks
    private void Awake()
    {
        // Keeps this object alive while profiles load scenes beneath it.
        DontDestroyOnLoad(this);
    }

    public void Load(ILoadingProfile loadingProfile, bool fadeIn = true)
    {
        // A queued profile starts only after the current one completes, and it keeps this load's
        // analytics id and target.
        if (_loading)
        {
            _loadingProfileQueue.Add(loadingProfile);
            return;
        }

        _startTime = _lastEventFiredTime = Time.realtimeSinceStartup;
        _loadId = AppUtils.GenerateTimestamp();
        _nextLocation = loadingProfile.GetLoadingTargetId();
        loadingText.text = LocalizationManager.GetText("loading");
        AppEvents.FireLoadingEvent(AnalyticEnum.LOAD_STARTED, _loadId, _currentLocation, _nextLocation, _startTime);
        // The profile starts only once the fader exists, so the load state is set inside this
        // callback.
        ScreenFader.Create((fader) =>
        {
            _loadProgress = 0;
            _loading = true;
            _loadingProfile = loadingProfile;

            GetComponent<Canvas>().enabled = loadingProfile.RequiresLoadingScreen();
            _fader = fader;
            // Resets timeScale to 1, so the Time.deltaTime fill in Update advances even if the
            // game was paused.
            Time.timeScale = 1;
            _loadingProfile.BeginLoad(this, OnLoadComplete);

        }, !fadeIn, 0.04f, default(Color), 1f);
    }
        
    /// <summary>
    /// StartCoroutine runs LoadBundle up to its first yield immediately, so _activeWWW already
    /// holds the new request when it is returned here.
    /// </summary>
    public WWW LoadAssetBundle(string assetURL, Action<AssetBundle> onComplete)
    {
        StartCoroutine(LoadBundle(assetURL, onComplete));

        return _activeWWW;
    }

    private void Update()
    {
        UpdateDots();

        loadingText.text = LocalizationManager.GetText("loading") + _loadingDots;

        if (_loading && _loadingProfile != null)
        {
            // Example: shown progress 0.3, reported progress 0.9 and deltaTime 0.016 give 0.316;
            // if the reported value were 0.31, it would give 0.31.
            _loadProgress = Mathf.Min(_loadProgress + (PROGRESS_FILL_SPEED * Time.deltaTime), _loadingProfile.GetLoadingProgress());

            if (_loadProgress >= 1)
            {
                OnLoadComplete();
            }

            // Sends a progress event at most once every four seconds of real time.
            if(Time.realtimeSinceStartup - _lastEventFiredTime > 4f)
            {
                _lastEventFiredTime = Time.realtimeSinceStartup;
                AppEvents.FireLoadingEvent(AnalyticEnum.LOAD_PROGRESS, _loadId, _currentLocation, _nextLocation, _startTime);
            }
        }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Can be reached from the profile's callback and from Update. For visible screens, the
    /// callback is ignored until the shown progress reaches 1, and Update then completes the load;
    /// a callback that arrives after the load has completed is ignored too.
    /// </summary>
    private void OnLoadComplete()
    {
        if (!_loading || (_loadProgress < 1 && _loadingProfile.RequiresLoadingScreen()))
            return;

        if (_loadingProfileQueue.Count > 0)
        {
            // The next queued profile reuses the same canvas, fader and analytics id, with its
            // progress reset.
            _loadingProfile = _loadingProfileQueue[0];
            _loadProgress = 0;

            _loadingProfileQueue.RemoveAt(0);

            GetComponent<Canvas>().enabled = _loadingProfile.RequiresLoadingScreen();
            _loadingProfile.BeginLoad(this, OnLoadComplete);
            return;
        }

        AppEvents.FireLoadingEvent(AnalyticEnum.LOAD_COMPLETED, _loadId, _currentLocation, _nextLocation, _startTime);
        // The finished target becomes the origin reported by the next load's analytics events.
        _currentLocation = _nextLocation;

        _loading = false;

        GetComponent<Canvas>().enabled = false;

        if (_fader != null)
        {
            _fader.FadeOut((fadeOutFader) =>
                {
                    // OnLoadingScreenRemoved runs only after the fade-out, and only when a fader
                    // was created.
                    _loadingProfile.OnLoadingScreenRemoved();
                    Destroy(fadeOutFader.gameObject);
                });
        }
    }

    private IEnumerator LoadBundle(string url, Action<AssetBundle> onComplete)
    {
        // The version is fixed at 1, so any bundle already cached for this URL is reused rather
        // than downloaded again.
        WWW www = WWW.LoadFromCacheOrDownload(ASSET_BUNDLES_URL + url, 1);
        _activeWWW = www;
        yield return www;

        if (!String.IsNullOrEmpty(www.error))
        {
            // The error is logged and onComplete still runs, with a null bundle, so the loader finishes.
            Debug.LogError(string.Format("WWW download had an error: {0} when downloading {1}", www.error, www.url));
        }

        onComplete(www.assetBundle);
        www.Dispose();
    }

    /// <summary>
    /// With DOT_SPEED 10, a dot is added every 10 frames, cycling through no dots, one, two and
    /// three, then clearing: a 40-frame cycle.
    /// </summary>
    private void UpdateDots()
    {
        _dotCounter++;

        if(_dotCounter == DOT_SPEED)
        {
            _dotCounter = 0;
            if (_loadingDots.Length < 3)
            {
                _loadingDots += ".";
            }
            else
            {

                _loadingDots = string.Empty;
            }
        }
    }

    #endregion
}
