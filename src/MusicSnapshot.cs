/*
 * Serializable pairing of a music preset with the audio mixer snapshot to blend into and the blend
 * time.
 */
using System;
using UnityEngine.Audio;

[Serializable]
public class MusicSnapshot
{
    public MusicPreset Name;
    public AudioMixerSnapshot Snapshot;
    public float TransitionInTime;
}
