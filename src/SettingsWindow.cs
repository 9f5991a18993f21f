/*
 * Music and sound effect switches, showing the saved mute state, and a close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindow : UIWindow
{
    [SerializeField] private Text titleText;
    [SerializeField] private Button musicToggle;
    [SerializeField] private Text musicText;
    [SerializeField] private Button sfxToggle;
    [SerializeField] private Text sfxText;
    [SerializeField] private Button closeButton;

    /// <summary>
    /// Each toggle flips whatever mute state AudioManager reports at click time rather than setting
    /// a fixed state.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        WindowName = WindowType.SETTINGS.ToString();
        titleText.text = LocalizationManager.GetText("ui-settings-title");
        closeButton.GetComponentInChildren<Text>().text = LocalizationManager.GetText("ui-close");
        musicToggle.onClick.AddListener(() => SystemModel.AudioManager.ToggleMusic(!SystemModel.AudioManager.IsMusicMuted));
        sfxToggle.onClick.AddListener(() => SystemModel.AudioManager.ToggleSfx(!SystemModel.AudioManager.IsSfxMuted));
        closeButton.onClick.AddListener(() => WindowManager.CloseCurrentWindow());
    }

    /// <summary>
    /// Labels are rebuilt every frame, so they follow mute changes made here or anywhere else
    /// without a callback.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        musicText.text = Label("ui-settings-music", SystemModel.AudioManager.IsMusicMuted);
        sfxText.text = Label("ui-settings-sfx", SystemModel.AudioManager.IsSfxMuted);
    }

    /// <summary>
    /// The localized format gets the on or off text as its first argument; example: a format
    /// "Music: {0}" with muted true shows the ui-off text in place of {0}.
    /// </summary>
    private static string Label(string key, bool muted)
    {
        return string.Format(LocalizationManager.GetText(key), LocalizationManager.GetText(muted ? "ui-off" : "ui-on"));
    }
}
