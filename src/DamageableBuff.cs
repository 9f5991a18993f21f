/*
 * Damages one warrior when triggered. Init stores the animation controller, target, UI view and
 * damage amount, and must be called before TriggerDamage.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageableBuff : MonoBehaviour {

    private CombatAnimationController _animationController;
    private WarriorView _targetWarrior;
    private BattleUIView _battleUIView;
    private int _damage;

    public void Init(CombatAnimationController animationController, WarriorView targetWarrior, BattleUIView battleUIView, int damage) {
        _animationController = animationController;
        _targetWarrior = targetWarrior;
        _battleUIView = battleUIView;
        _damage = damage;
    }
    
    public void TriggerDamage() {
        // The damage is shown as Regular text with the "hit" animation, then queued and played at
        // once on the stored controller.
        List<ICombatAnimationParams> animationParams = BattleUtils.DamageWarrior(_targetWarrior, _damage, TextAnimType.Regular, _battleUIView, "hit");
        _animationController.QueueAnimations(animationParams);
        _animationController.PlayAnimations(false);
    }
}
