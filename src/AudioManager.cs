/*
 * Owns the game's sound output for the whole session. On start it maps named child audio sources
 * and music snapshots, restores the saved music and effects mute flags into the master mixer, and
 * registers listeners for sound effect and preset switch events. PlaySoundEffect routes an effect
 * to one of the mapped sources by its output channel, TransitionSnapshot blends the mixer to a
 * named music snapshot, and the two toggles mute a mixer group and save the choice. Initialise
 * must run before any of these, since they read the dictionaries it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    #region Private Fields

    [SerializeField]
    private GameObject frontEndAudioSources;

    [SerializeField]
    private MusicSnapshot[] musicSnapshots;

    [SerializeField]
    private AudioMixer masterMixer;

    private readonly Dictionary<string, AudioSource> _frontEndAudioSources = new Dictionary<string, AudioSource>();

    private readonly Dictionary<string, MusicSnapshot> _musicSnapshots = new Dictionary<string, MusicSnapshot>();

    #endregion

    #region Public Properties

    public MusicSnapshot CurrentSnapshot { get; private set; }

    public bool IsMusicMuted { get; private set; }

    public bool IsSfxMuted { get; private set; }

    #endregion

    #region Unity Methods

    private void Awake()
    {
        // Keeps the manager, its child sources and its listeners alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Initialise();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialises this MonoBehaviour.
    /// </summary>
    private void Initialise()
    {
        CreateFrontEndAudioSources();
        // The stored value is read back with Convert.ToBoolean, which accepts the lower-case
        // "true"/"false" text that ToggleMusic writes; -80 dB mutes the mixer group and 0 dB
        // leaves it at full level.
        IsMusicMuted = Convert.ToBoolean(PersistanceSystem.GetValueFor("Music_Muted"));
        masterMixer.SetFloat("musicVolume", IsMusicMuted ? -80f : 0f);

        IsSfxMuted = Convert.ToBoolean(PersistanceSystem.GetValueFor("Sfx_Muted"));
        masterMixer.SetFloat("sfxVolume", IsSfxMuted ? -80f : 0f);

        // Register the listeners with the event manager.
        SystemModel.EventManager.AddListener(new PlaySoundEffectListener(), typeof(PlaySoundEffectEvent).FullName, EventListenerGroupEnums.None);
        SystemModel.EventManager.AddListener(new SwitchPresetEventListener(), typeof(SwitchPresetEvent).FullName, EventListenerGroupEnums.None);

        foreach (var snapshot in musicSnapshots)
        {
            // Keys come from each snapshot's Name, so TransitionSnapshot finds an entry only when
            // the requested preset's text matches it; two snapshots with the same name make Add
            // throw.
            _musicSnapshots.Add(snapshot.Name.ToString(), snapshot);
        }
    }

    private void CreateFrontEndAudioSources()
    {
        // Each direct child is keyed by its own name, and the first AudioSource found on it or
        // below it is stored; PlaySoundEffect expects children named UserInterface, SpineVOX,
        // SpineFootsteps and Generic, and a missing one makes its lookup throw
        // KeyNotFoundException.
        foreach (Transform t in frontEndAudioSources.transform)
        {
            var gameObjectAudio = t.gameObject.GetComponentInChildren<AudioSource>();
            _frontEndAudioSources.Add(t.name, gameObjectAudio);
        }
    }

    /// <summary>
    /// Plays a specified SoundEffect.
    /// </summary>
    /// <param name="soundEffect">The sound effect to play.</param>
    public void PlaySoundEffect(ISoundEffect soundEffect)
    {
        if (soundEffect.Sounds.Length == 0)
        {
            Debug.LogWarning(soundEffect + " does not have any audio clips attached to it!");
            return;
        }

        // Random.Range with ints excludes the upper bound, so three clips give an index of 0, 1 or
        // 2.
        int soundToPlay = soundEffect.Sounds.Length > 0 ? UnityEngine.Random.Range(0, soundEffect.Sounds.Length) : 0;

        AudioSource audioSource = new AudioSource();

        switch (soundEffect.Output)
        {
            case SFXOutput.UI:
                audioSource = _frontEndAudioSources["UserInterface"];
                break;
            case SFXOutput.SPINE_VOX:
                audioSource = _frontEndAudioSources["SpineVOX"];
                break;
            case SFXOutput.SPINE_FOOTSTEPS:
                audioSource = _frontEndAudioSources["SpineFootsteps"];
                break;
            default:
                audioSource = _frontEndAudioSources["Generic"];
                break;
        }


        // Volume and Pitch are read once each, and each read returns a fresh random value; they
        // are set on the shared channel source, so they also apply to one-shots still playing on
        // it.
        audioSource.volume = soundEffect.Volume;
        audioSource.pitch = soundEffect.Pitch;

        // Will play the ordered sound effect
        audioSource.PlayOneShot(soundEffect.Sounds[soundToPlay]);
    }

    /// <summary>
    /// Transitions to the specified audio snapshot.
    /// </summary>
    /// <param name="id">The ID.</param>
    public void TransitionSnapshot(MusicPreset id)
    {
        if (!_musicSnapshots.ContainsKey(id.ToString()))
        {
            Debug.LogWarning(string.Format("The snapshot {0} does not exist", id));
            return;
        }

        var snapshot = _musicSnapshots[id.ToString()];

        // Recorded before the blend starts, so CurrentSnapshot names the target while the
        // transition is still running.
        CurrentSnapshot = snapshot;

        // TransitionTo blends from the current mixer state to this snapshot over TransitionInTime
        // seconds.
        snapshot.Snapshot.TransitionTo(snapshot.TransitionInTime);
    }

    /// <summary>
    /// Toggles the music mute state.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public void ToggleMusic(bool value)
    {
        // Returns early when nothing changes, so the mixer and the saved setting are written only
        // on a real change.
        if (IsMusicMuted == value) return;

        var vol = value ? -80f : 0f;

        masterMixer.SetFloat("musicVolume", vol);
        IsMusicMuted = value;

        // Saved as lower-case text so Initialise can read it back with Convert.ToBoolean on the
        // next start.
        PersistanceSystem.PersistData("Music_Muted", value.ToString().ToLower());
    }

    /// <summary>
    /// Toggles the SFX mute state.
    /// </summary>
    /// <param name="value">if set to <c>true</c> [value].</param>
    public void ToggleSfx(bool value)
    {
        if (IsSfxMuted == value) return;

        var vol = value ? -80f : 0f;

        masterMixer.SetFloat("sfxVolume", vol);
        IsSfxMuted = value;

        PersistanceSystem.PersistData("Sfx_Muted", value.ToString().ToLower());
    }

    #endregion
}
