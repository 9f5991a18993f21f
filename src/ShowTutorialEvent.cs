/// <summary>
/// Event asking for the tutorial with the given id; TriggerSystem raises it for each tutorial
/// action.
/// </summary>
public class ShowTutorialEvent : IEvent
{
	public string TutorialId { get; private set; }

	public ShowTutorialEvent(string tutorialId)
	{
		TutorialId = tutorialId;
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
