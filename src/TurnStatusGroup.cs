/*
 * Shows a turn banner together with a localized "wave X of Y" line. The wave is shown 1-based, so
 * CurrentWave 0 out of 3 reads as wave 1 of 3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurnStatusGroup : MonoBehaviour {
    public Text turnText;
    public Text waveText;
    public Animator animator;

    private Action _onAnimationComplete;

    public void AnimateIn(string turn, Action onCompleteCallback) {
        _onAnimationComplete = onCompleteCallback;
        
        turnText.text = turn;
        waveText.text = string.Format(LocalizationManager.GetText("battle_text_wave_start"), BattleModel.CurrentWave + 1, BattleModel.TotalWaves);
    }

    /// <summary>
    /// Runs the stored callback and then destroys this clone, so each banner plays only once.
    /// </summary>
    public void Animation_OnAnimationComplete() {
        _onAnimationComplete();
        Destroy(gameObject);
    }
}
