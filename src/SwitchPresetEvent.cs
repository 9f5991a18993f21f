/// <summary>
/// Event that carries a music preset. Its name is its runtime type name, and its data is an empty
/// object.
/// </summary>
public class SwitchPresetEvent : IEvent
{
	public MusicPreset MusicPreset{get; private set;}

	public SwitchPresetEvent(MusicPreset musicPreset)
	{
		MusicPreset = musicPreset;
	}

	public string GetName()
	{
		return GetType().ToString();
	}

	public object GetData()
	{
		return new object();
	}
}
