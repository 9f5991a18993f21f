/*
 * Plays the base click sound, then opens the settings window through the window manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : BaseButton {
    private Button _buttonComponent;

    protected override void HandleButtonClicked() {
        base.HandleButtonClicked();
        SystemModel.WindowManager.OpenWindow(WindowType.SETTINGS);
    }
}
