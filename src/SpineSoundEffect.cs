/*
 * Inspector-set sound entry for one Spine sound effect kind, exposing its clips and output. Each
 * read of Volume or Pitch draws a new random value within the base plus or minus its
 * randomisation. For example, a volume of 1 with 0.2 randomisation gives a value from 0.8 to 1.2.
 */
using System;
using UnityEngine;

public class SpineSoundEffect : MonoBehaviour, ISoundEffect
{
	[SerializeField]
	private SpineSoundEffectEnum soundEffectEnum;
	[SerializeField]
	private SFXOutput output;
	[SerializeField]
	private AudioClip[] sounds;
	[Range(-3, 3)][SerializeField]
	private float pitch = 1;
	[Range(-3, 3)][SerializeField]
	private float pitchRandomisation;
	[Range(0, 1)][SerializeField]
	private float volume = 1;
	[Range(0, 1)][SerializeField]
	private float volumeRandomisation;

	public SpineSoundEffectEnum SoundEffectEnum{get{return soundEffectEnum;}}
	public AudioClip[] Sounds{get{return sounds;}}
	public SFXOutput Output{get{return output;}}
	public float Volume{get{return UnityEngine.Random.Range(volume - volumeRandomisation, volume + volumeRandomisation);}}
	public float Pitch{get{return UnityEngine.Random.Range(pitch - pitchRandomisation, pitch + pitchRandomisation);}}
}
