/*
 * Plays, through the audio manager, the sound effect carried by a PlaySoundEffectEvent. Any other
 * event type throws NullReferenceException.
 */
using System;

public class PlaySoundEffectListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		var playSoundEffectEvent = evt as PlaySoundEffectEvent;
		if(playSoundEffectEvent == null)
		{
			throw new NullReferenceException(string.Format("Sound Effect was null"));
		}
		SystemModel.AudioManager.PlaySoundEffect(playSoundEffectEvent.GenericSoundEffect);
		return true;
	}
}
