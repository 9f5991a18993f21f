/*
 * A configurable sound effect component that holds a set of clips, the mixer output channel to
 * play on, and a base pitch and volume with a spread around each. AudioManager.PlaySoundEffect
 * reads these through ISoundEffect, picks one clip at random, and reads Pitch and Volume, which
 * return a new random value on every read.
 */
using UnityEngine;

/// <summary>
/// Plays simple sound effects - mainly used for battle use at the moment.
/// </summary>
public class GenericSoundEffect : MonoBehaviour, ISoundEffect
{
    #region Private Fields

    [SerializeField]
    private GenericSoundEffectEnum soundEffectEnum;

    [SerializeField]
    private SFXOutput output;

    [SerializeField]
    private AudioClip[] sounds;

    [SerializeField]
    [Range(-3f, 3f)]
    private float pitch = 1;

    [SerializeField]
    [Range(-3f, 3f)]
    private float pitchRandomisation;

    [SerializeField]
    [Range(0f, 1f)]
    private float volume = 1;

    [SerializeField]
    [Range(0f, 1f)]
    private float volumeRandomisation;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the sound effect enum.
    /// </summary>
    /// <value>
    /// The sound effect enum.
    /// </value>
    public GenericSoundEffectEnum SoundEffectEnum
    {
        get
        {
            return soundEffectEnum;
        }
    }

    /// <summary>
    /// Gets the sounds.
    /// </summary>
    /// <value>
    /// The sounds.
    /// </value>
    public AudioClip[] Sounds
    {
        get
        {
            return sounds;
        }
    }

    /// <summary>
    /// Gets the target output.
    /// </summary>
    /// <value>
    /// The target output mixer channel.
    /// </value>
    public SFXOutput Output
    {
        get
        {
            return output;
        }
    }

    /// <summary>
    /// Gets the volume.
    /// </summary>
    /// <value>
    /// The volume.
    /// </value>
    public float Volume
    {
        get
        {
            // Float Random.Range includes both ends, so a volume of 0.8 with randomisation 0.1
            // gives a value from 0.7 to 0.9, and a randomisation of 0 always returns the base
            // volume.
            return UnityEngine.Random.Range(volume - volumeRandomisation, volume + volumeRandomisation);
        }
    }

    /// <summary>
    /// Gets the pitch.
    /// </summary>
    /// <value>
    /// The pitch.
    /// </value>
    public float Pitch
    {
        get
        {
            // Same scheme as Volume: a pitch of 1 with randomisation 0.2 yields a value from 0.8
            // to 1.2.
            return UnityEngine.Random.Range(pitch - pitchRandomisation, pitch + pitchRandomisation);
        }
    }

    #endregion
}
