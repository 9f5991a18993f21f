/*
 * Base for UI buttons: Awake hooks the Button on the same GameObject, and each click plays the UI
 * sound looked up by SoundEffectEnum's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour {
    public UserInterfaceSoundEffectEnum SoundEffectEnum;
    protected Button buttonComponent;

    protected virtual void Awake() {
        buttonComponent = GetComponent<Button>();
        buttonComponent.onClick.AddListener (HandleButtonClicked);
    }

    protected virtual void HandleButtonClicked() {
        SystemModel.AudioManager.PlaySoundEffect(UserInterfaceSFX.GetUserInterfaceSoundEffect (SoundEffectEnum.ToString ()));
    }
}
