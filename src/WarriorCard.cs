/*
 * Shows one party member's card after a battle, with name, level out of 10, experience bar and
 * card image, and animates the experience gained. Setup fills the texts from the member and, when
 * BattleModel.PartyStatsList exists, computes the gain and writes the new level and experience
 * into the member. InitialiseExperienceAnimation tweens the fill; a full bar starts the level-up
 * animator, whose events call AnimatorIncrementLevel and AnimatorLevelUpComplete, and the latter
 * re-runs the fill until the displayed level reaches the final one and the completion callback
 * fires.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WarriorCard : MonoBehaviour {
    [SerializeField] private Image experienceFill;
    [SerializeField] private Text warriorNameText;
    [SerializeField] private Text currentLevelText;
    [SerializeField] private Text maxLevelText;
    [SerializeField] private Text experienceText;
    [SerializeField] private Image warriorImage;
    [SerializeField] private Animator levelUpAnimator;
    [SerializeField] private Animator experienceAnimator;
    [SerializeField] private float experienceFillDuration = 1.0f;

    private Action _onAnimationCompleteCallback;
    private PartyMember _partyMember;
    private int _experienceGained;

    public void Setup(PartyMember partyMember) {
        _partyMember = partyMember;
        warriorNameText.text = _partyMember.name;
        currentLevelText.text = _partyMember.currentLevel.ToString();
        // The level cap appears as the literal 10 here and in the checks below.
        maxLevelText.text = 10.ToString();
        // A member already at level 10 shows a full bar whatever its stored experience.
        experienceFill.fillAmount = _partyMember.currentLevel == 10 ? 1 : CalculateFillAmount(_partyMember.experience, _partyMember.currentLevel);
        // Texts and fill are set before this runs, so they show the pre-battle level and
        // experience that the animation starts from.
        if (BattleModel.PartyStatsList != null) {
            UpdateWarriorStats();
        }

        LoadCardImage();
    }

    // Calculates how much experience was gained when a battle is won.
    private void UpdateWarriorStats() {
        foreach (var warriorStats in BattleModel.PartyStatsList) {
            if (warriorStats.WarriorName != _partyMember.name) {
                continue;
            }

            // Levelled up: gain is the rest of the old level's threshold plus the new experience,
            // e.g. threshold 100, old 70, new 20 gives 30 + 20 = 50.
            if (_partyMember.currentLevel < warriorStats.Level) {
                _experienceGained = (warriorStats.Experience + Mathf.RoundToInt(BattleUtils.CalculateLevelExperienceThreshold(_partyMember.currentLevel) - _partyMember.experience));
            }
            else {
                // Same level: gain is the plain difference, e.g. 70 to 90 gives 20.
                _experienceGained = (warriorStats.Experience - _partyMember.experience);
            }
            // Writes the battle result into the PartyMember object itself, so its stored level and
            // experience become the post-battle values.
            _partyMember.currentLevel = warriorStats.Level;
            _partyMember.experience = warriorStats.Experience;
        }
    }

    private void LoadCardImage() {
        // Sprites are loaded by lower-cased member name, e.g. a member named Knight loads
        // CardImages/card_knight.
        string cardPath = string.Format("CardImages/card_{0}", _partyMember.name.ToLower());
        var loadedCard = Resources.Load(cardPath, typeof(Sprite)) as Sprite;
        if (loadedCard != null) {
            warriorImage.sprite = loadedCard;
            // The image is resized to the sprite's bounds; a missing sprite only logs a warning
            // and keeps the current one.
            warriorImage.rectTransform.sizeDelta = new Vector2(warriorImage.sprite.bounds.size.x, warriorImage.sprite.bounds.size.y);
        }
        else {
            Debug.LogWarningFormat("Could not load the following card: Resources/{0}", cardPath);
        }
    }

    // Visual incrementing of the amount of experience rewarded to the player.
    // Also invokes the initialise juice animation callback. This allows multiple text to be animated at the same time.
    public void InitialiseExperienceAnimation(Action onAnimationCompleteCallback) {
        _onAnimationCompleteCallback = onAnimationCompleteCallback;
        // Returns without invoking the callback when no battle stats exist.
        if (BattleModel.PartyStatsList == null) {
            return;
        }

        foreach (WarriorStats warriorStats in BattleModel.PartyStatsList) {

            if (warriorStats.WarriorName != _partyMember.name) {
                continue;
            }

            // No experience on a level the text already shows means nothing left to animate, so
            // completion is reported at once.
            if (warriorStats.Experience == 0 && warriorStats.Level == int.Parse(currentLevelText.text)) {
                _onAnimationCompleteCallback();
                continue;
            }

            experienceText.text = "+" + _experienceGained;
            if (!experienceAnimator.GetBool ("isAnimatingExperience")) {
                experienceAnimator.SetBool ("isAnimatingExperience", true);
            }
            // While the displayed level still lags the final level the bar fills to 1 to start a
            // level-up; otherwise it fills to the final fraction, e.g. 30 of a 120 threshold gives
            // 0.25.
            float fill = warriorStats.Level == int.Parse(currentLevelText.text) ? CalculateFillAmount(warriorStats.Experience, warriorStats.Level) : 1.0f;

            // SetUpdate(true) runs the tween on unscaled time, so it still plays while
            // Time.timeScale is zero.
            experienceFill.DOFillAmount(fill, experienceFillDuration).SetUpdate(true).SetEase(Ease.Flash).OnComplete(() => {
                // A full bar hands control to the level-up animation and its events; a partial bar
                // ends the chain.
                if (fill >= 1) {
                    levelUpAnimator.SetBool ("isAnimatingLevelUp", true);
                } 
                else {
                    _onAnimationCompleteCallback();
                }
            });
        }
    }

    // These are called when the animation is completed. Due to a delay, the animator cannot reset
    // if the fill occurs before the animator is complete.
    public void AnimatorLevelUpComplete() {
        levelUpAnimator.SetBool("isAnimatingLevelUp", false);
        // At the cap the bar stays full instead of resetting to zero.
        if (_partyMember.currentLevel < 10) {
            experienceFill.fillAmount = 0;
        }

        // Re-entering compares the level text, raised by AnimatorIncrementLevel, with the final
        // level, so this repeats once per level gained.
        InitialiseExperienceAnimation(_onAnimationCompleteCallback);
    }

    // Called on an Animation Event.
    // Immediate change the animation when level up occurs through the animation.
    public void AnimatorIncrementLevel() {
        // Compares the two texts, so the displayed level never rises past the cap text.
        if (currentLevelText.text == maxLevelText.text) {
            return;
        }

        int currentLevel = int.Parse (currentLevelText.text);
        currentLevel++;
        currentLevelText.text = currentLevel.ToString ();
    }

    // Finds out the percentage amount to fill in relation from the warrior's level.
    private float CalculateFillAmount(int experience, int level) {
        // Zero experience gives an empty bar; otherwise the fraction is experience over the
        // level's threshold, e.g. 50 of 200 gives 0.25.
        if (experience == 0) {
            return 0;
        }
        float experienceThreshold = BattleUtils.CalculateLevelExperienceThreshold(level);
        return experience / experienceThreshold;
    }
}
