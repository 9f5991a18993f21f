/*
 * Switches the audio manager to the preset in a SwitchPresetEvent. Any other event type throws
 * NullReferenceException.
 */
using System;

public class SwitchPresetEventListener : IEventListener
{
	public bool HandleEvent(IEvent evt)
	{
		var switchPresetEvent = evt as SwitchPresetEvent;
		if(switchPresetEvent == null)
		{
			throw new NullReferenceException(string.Format("Preset was null"));
		}
		SystemModel.AudioManager.TransitionSnapshot(switchPresetEvent.MusicPreset);
		return true;
	}
}
