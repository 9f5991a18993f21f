/*
 * Shows the title screen once per app session and hands off to the map or the tutorial battle. A
 * static flag outlives scene reloads, so a later load skips the title by restoring music and
 * destroying the view. On first show the camera is zoomed out and map input is off; any of three
 * clickable elements starts play, which fades the UI and then either tweens the camera back and
 * enables the map, or opens a screen fader that starts the tutorial battle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenView : MonoBehaviour
{
    private const float UI_FADE_SPEED = 1.0f;
    private const float CAMERA_ZOOM = 1.5f;
    private const string CROSS_PROMO_URL = "https://app.adjust.com/YOUR_TRACKER_TOKEN";

    [SerializeField]
    Button playButton;

    [SerializeField]
    Button linkButton;

    [SerializeField]
    Button logoImage;

    [SerializeField]
    Button overlay;
    
    [SerializeField]
    Button crossPromoButton;

    [SerializeField]
    MetaMap metaMap;

    ScreenFader _screenFader;
    float _originalCameraSize;
    /// <summary>
    /// Static so it survives this object's destruction; it is set on the first play press and never
    /// cleared here.
    /// </summary>
    static bool _viewedThisSession = false;

    void Awake()
    {
        if(!_viewedThisSession)
        {
            AddListeners();
            metaMap.Interactive = false;
        }
        else
        {
            SystemModel.AudioManager.TransitionSnapshot(MusicPreset.DEFAULT);
            Destroy (gameObject);
        }
    }

    void Start()
    {
        if (!_viewedThisSession)
        {
            // Checked again so the second-visit path leaves the camera and game state untouched.
            _originalCameraSize = Camera.main.orthographicSize;
            // A larger orthographic size shows more of the scene, e.g. 5 becomes 7.5; LoadIntoMap
            // tweens back to the stored size.
            Camera.main.orthographicSize = _originalCameraSize * CAMERA_ZOOM;
            GameModel.UpdateGameState(GameState.TITLE_SCREEN);
        }
    }

    void AddListeners()
    {
        logoImage.onClick.AddListener(OnPlayPressed);
        playButton.onClick.AddListener(OnPlayPressed);
        overlay.onClick.AddListener(OnPlayPressed);
        linkButton.onClick.AddListener(OnLinkPressed);
        crossPromoButton.onClick.AddListener(OnCrossPromoPressed);
    }

    void RemoveListeners()
    {
        logoImage.onClick.RemoveListener(OnPlayPressed);
        playButton.onClick.RemoveListener(OnPlayPressed);
        overlay.onClick.RemoveListener(OnPlayPressed);
        linkButton.onClick.RemoveListener(OnLinkPressed);
        crossPromoButton.onClick.RemoveListener(OnCrossPromoPressed);
    }

    void OnPlayPressed()
    {
        _viewedThisSession = true;

        // Unhooked at once so further taps on the logo, overlay or button cannot start a second
        // transition.
        RemoveListeners();

        // Players who have not completed map node "1" are sent to the tutorial battle instead.
        if(GameModel.CompletedMapNodes.Contains ("1"))
        {
            LoadIntoMap();
        }
        else
        {
            LoadIntoTutorialLevel();
        }
    }

    void OnLinkPressed()
    {
        Application.OpenURL("http://www.promo-site.example/?utm_source=RPG_game_Android&utm_medium=banner&utm_campaign=RPG%20Android%20promo");
    }

    void LoadIntoMap()
    {
        FadeOutUI();
        
        // Set before the tween is created so the camera tween uses this ease; the completion
        // handler restores InOutQuad for later tweens.
        DOTween.defaultEaseType = Ease.InOutExpo;

        DOTween.To(()=> Camera.main.orthographicSize, x=> Camera.main.orthographicSize = x, _originalCameraSize, UI_FADE_SPEED)
               .OnComplete(() =>
        {
            GameModel.UpdateGameState(GameState.META_MAP);

            DOTween.defaultEaseType = Ease.InOutQuad;
            metaMap.Interactive = true;

            Destroy (gameObject);

            SystemModel.AudioManager.TransitionSnapshot(MusicPreset.DEFAULT);
        });

        // Runs immediately, while the camera tween is still playing.
        metaMap.Init();
    }

    void LoadIntoTutorialLevel()
    {
        FadeOutUI();

        ScreenFader.Create(fader =>
        {
            SystemModel.EventManager.TriggerEvent(new StartBattleEvent(GameModel.TutorialLevelId, "1", "new", true));
            Destroy(fader.gameObject);
        }, false);
    }

    void FadeOutUI()
    {
        var panels = GetComponentsInChildren<Image>();

        for(var i = 0; i < panels.Length; ++i)
        {
            panels[i].DOFade(0f, UI_FADE_SPEED);

            // A Text under several nested Images gets a fade from each of them and again from the
            // loop below, all to alpha 0 over the same time.
            var texts = panels[i].GetComponentsInChildren<Text>();

            for(var j = 0; j < texts.Length; ++j)
            {
                texts[j].DOFade(0f, UI_FADE_SPEED);
            }
        }

        var allTexts = GetComponentsInChildren<Text>();

        for(var i = 0; i < allTexts.Length; ++i)
        {
            allTexts[i].DOFade(0f, UI_FADE_SPEED);
        }
    }

    void OnCrossPromoPressed()
    {
        Application.OpenURL(CROSS_PROMO_URL);
    }
}
