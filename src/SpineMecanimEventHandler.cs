/*
 * Takes a comma-separated string from an animation event and plays one sound effect per entry,
 * resolving the names through the BattleSFX supplied by SetBattleSFX.
 */
using UnityEngine;


using Spine;

/// <summary>
/// Handles Spine events into the mecanim.
/// </summary>
public class SpineMecanimEventHandler : MonoBehaviour
{
    private BattleSFX _battleSfx;

    public void SetBattleSFX(BattleSFX battleSfx)
    {
        _battleSfx = battleSfx;
    }

    public void Sfx(string spineParam)
    {
        // Entries are not trimmed, so "hit, swing" yields " swing" with its leading space.
        string[] sfxStrings = spineParam.Split(',');
        foreach (var sfxString in sfxStrings)
        {
            Debug.Log(sfxString);
            SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetSpineSfxFromName(sfxString));
        }
    }
}
