/// <summary>
/// Sends tutorial events on to the TutorialController: progress events are passed through, show
/// events trigger their tutorial by id, and hide events clear it. Any other event returns false.
/// </summary>
public class TutorialEventListener : IEventListener
{
	private readonly TutorialController _tutorialController;

	public TutorialEventListener(TutorialController tutorialController)
	{
		_tutorialController = tutorialController;
	}

	public bool HandleEvent(IEvent evt)
	{
		if(evt is TutorialProgressEvent)
		{
			_tutorialController.HandleEvent((TutorialProgressEvent)evt);
		}
		else if(evt is ShowTutorialEvent)
		{
			_tutorialController.TriggerTutorial(((ShowTutorialEvent)evt).TutorialId);
		}
		else if(evt is HideTutorialEvent)
		{
			_tutorialController.ClearTutorial();
		}
		else
		{
			return false;
		}
		return true;
	}
}
