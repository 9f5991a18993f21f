/*
 * Plays the first child SpineSoundEffect that matches the requested kind and has clips, and logs a
 * warning when none does.
 */
using UnityEngine;

public class WarriorSFX : MonoBehaviour
{
	public void TriggerSoundEffect(SpineSoundEffectEnum soundEffectEnum)
	{
		var sfxArray = gameObject.GetComponentsInChildren<SpineSoundEffect>();
		foreach(var sfx in sfxArray)
		{
			if(sfx.SoundEffectEnum == soundEffectEnum && sfx.Sounds.Length > 0)
			{
				SystemModel.AudioManager.PlaySoundEffect(sfx);
				return;
			}
		}
		Debug.LogWarning("No sound effect could be found for warrior sfx : " + soundEffectEnum);
	}
}
