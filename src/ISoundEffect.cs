/*
 * A sound effect's clips, output, volume and pitch.
 */
using UnityEngine;

public interface ISoundEffect
{
    AudioClip[] Sounds { get; }
    SFXOutput Output { get; }
    float Volume { get; }
    float Pitch { get; }
}
