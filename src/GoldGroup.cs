using System;
using UnityEngine;
using UnityEngine.UI;

public class GoldGroup : MonoBehaviour {
    [SerializeField] private Image goldImage;
    [SerializeField] private Text goldText;
    [SerializeField] private Text animationText;

    private Animator _goldAnimator;
    private Action _onAnimationCompleteCallback;
    private bool _shouldIncrementGoldText;
    private int _goldIncrement = 2;

    // Initialises the animation of the gold amount of which the cards are rewarded.
    public void InitialiseGoldAnimation(Action onAnimationCompleteCallback) {
        animationText.text = "+" + (GameModel.CurrencyModel.Gold - int.Parse(goldText.text));
        _onAnimationCompleteCallback = onAnimationCompleteCallback;
        _goldAnimator.SetBool ("isAnimatingGold", true);
        animationText.gameObject.SetActive(true);
    }

    public void AnimatorGoldAnimationComplete() {
        _goldAnimator.SetBool("isAnimatingGold", false);
        _shouldIncrementGoldText = true;
    }

    private void Awake() {
        _goldAnimator = GetComponent<Animator>();
        goldText.text = (GameModel.CurrencyModel.Gold - BattleModel.GoldEarned).ToString();
        animationText.gameObject.SetActive(false);
    }

    private void Update() {
        if (_shouldIncrementGoldText) {
            IncrementGold();
        }
    }

    // Visual incrementing of the amount of gold rewarded to the player.
    // Also invokes the on gold increment animation callback so that the other events can start processing.
    private void IncrementGold() {
        int shownGold = int.Parse(this.goldText.text);
        if (shownGold < GameModel.CurrencyModel.Gold) {
            this.goldText.text = (shownGold + _goldIncrement).ToString();
            _goldIncrement += _goldIncrement;
        }
        else {
            _shouldIncrementGoldText = false;
            this.goldText.text = GameModel.CurrencyModel.Gold.ToString();
            if (_onAnimationCompleteCallback != null) {
                _onAnimationCompleteCallback();
            }
        }
    }
}
