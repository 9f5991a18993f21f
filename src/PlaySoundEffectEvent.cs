/// <summary>
/// Event that carries a generic sound effect. Its name is its runtime type name, and its data is a
/// new empty object.
/// </summary>
public class PlaySoundEffectEvent : IEvent
{
	public GenericSoundEffect GenericSoundEffect{get; private set;}

	public PlaySoundEffectEvent(GenericSoundEffect genericSoundEffect)
	{
		GenericSoundEffect = genericSoundEffect;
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
