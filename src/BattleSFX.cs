/*
 * Builds lookups from name to effect for the battle sound effects on this object's children when
 * it wakes, one for generic effects and one for Spine effects, each keyed by the effect's enum
 * name. Callers then fetch an effect by a string name, which is upper-cased before the lookup, and
 * get a KeyNotFoundException when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleSFX : MonoBehaviour
{
    #region Private Fields

    [SerializeField]
    private GameObject frontEndSoundEffects;

    [SerializeField]
    private GameObject spineEndSoundEffects;

    private readonly Dictionary<string, SpineSoundEffect> _spineSfxDictionary = new Dictionary<string, SpineSoundEffect>();

    private readonly Dictionary<string, GenericSoundEffect> _frontEndSfxDictionary = new Dictionary<string, GenericSoundEffect>();

    #endregion

    private void Awake()
    {
        InitialiseFrontEndSounds();
        InitialiseSpineSounds();
    }

    private void InitialiseFrontEndSounds()
    {
        var sfx = GetComponentsInChildren<GenericSoundEffect>();

        foreach (var s in sfx)
        {
            try
            {
                // A second effect with the same enum value makes Add fail, and the error is
                // rethrown as an ArgumentException naming the duplicate.
                _frontEndSfxDictionary.Add(s.SoundEffectEnum.ToString(), s);
            }
            catch
            {
                throw new ArgumentException(string.Format("The sound effect '{0}' already exists.", s.SoundEffectEnum.ToString()));
            }
        }
    }

    private void InitialiseSpineSounds()
    {
        var sfx = GetComponentsInChildren<SpineSoundEffect>();

        foreach (var s in sfx)
        {
            // Duplicates here are not rewrapped, so Dictionary.Add's own ArgumentException
            // propagates out of Awake.
            _spineSfxDictionary.Add(s.SoundEffectEnum.ToString(), s);
        }
    }

    /// <summary>
    /// Gets the Generic SFX from an input string name.
    /// </summary>
    /// <param name="sfxName">Name of the SFX.</param>
    /// <returns>A corresponding GenericSoundEffect instance.</returns>
    /// <exception cref="System.Collections.Generic.KeyNotFoundException"></exception>
    public GenericSoundEffect GetFrontEndSfxFromName(string sfxName)
    {
        // Only the input is upper-cased, so a lookup succeeds only when the enum member name is
        // itself upper case; for example an input of "hit" is looked up as "HIT".
        if (!_frontEndSfxDictionary.ContainsKey(sfxName.ToUpper()))
        {
            throw new KeyNotFoundException("Could not find the Battle SFX : " + sfxName);
        }

        return _frontEndSfxDictionary[sfxName.ToUpper()];
    }

    /// <summary>
    /// Gets the Spine SFX from an input string name.
    /// </summary>
    /// <param name="sfxName">Name of the SFX.</param>
    /// <returns>A corresponding SpineSoundEffect instance.</returns>
    /// <exception cref="System.Collections.Generic.KeyNotFoundException"></exception>
    public SpineSoundEffect GetSpineSfxFromName(string sfxName)
    {
        // Every Spine SFX will start with a prefix (eg. "VOX_", or "FTST_"), in which case we can just refactor this string.
        var refactorString = sfxName.Substring(sfxName.IndexOf('_') + 1).ToUpper();

        // The name has already lost its prefix up to the first underscore and been upper-cased, so
        // "VOX_roar" and "FTST_roar" are both looked up as "ROAR".
        if (!_spineSfxDictionary.ContainsKey(refactorString))
        {
            throw new KeyNotFoundException("Could not find the Battle SFX : " + refactorString);
        }

        return _spineSfxDictionary[refactorString];
    }
}
