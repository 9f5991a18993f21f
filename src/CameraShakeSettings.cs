/*
 * Holds the inspector-tuned shake parameters, each limited by its Range, that BattleUIView passes
 * to CameraUtils.ShakeCamera.
 */
using UnityEngine;

[System.Serializable]
public class CameraShakeSettings {
    [Range(0, 10)]
    public float duration = 0.5f;
    [Range(0, 100)]
    public float strength = 3;
    [Range(0, 30)]
    public int vibrato = 10;
    [Range(0, 180)]
    public float randomness = 90;
}
