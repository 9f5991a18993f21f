/*
 * Adds opening the party status window after the base click sound, and each frame shows the
 * button's image only while the game state is META_MAP.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyStatusButton : BaseButton {
    private Button _buttonComponent;

    protected override void HandleButtonClicked() {
        base.HandleButtonClicked();
        SystemModel.WindowManager.OpenWindow(WindowType.PARTY_STATUS);
    }

    protected override void Awake() {
        base.Awake();
        _buttonComponent = GetComponent<Button>();
    }

    private void Update () {
        var activate = GameModel.CurrenGameState == GameState.META_MAP;
        _buttonComponent.image.enabled = activate;
    }
}
