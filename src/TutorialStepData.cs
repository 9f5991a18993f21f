/// <summary>
/// Describes one tutorial step: which pointer to show, what it points at, its message key, and
/// which progress event completes it. Targets are a GridPos or a string; drag steps receive a
/// destination through AddDestinationData after construction. IsExpectedEvent matches when the
/// event's type equals the step's and the step's value is either empty, acting as a wildcard, or
/// equal to the event's value.
/// </summary>
public class TutorialStepData {

	public TutorialStepData(TutorialPointer pointer, PointerTargetType targetType, object target, 
		TutorialProgressType progressType, string progressValue = "", string message = "") {
		Pointer = pointer;
		TargetType = targetType;
		Target = target;
		ProgressType = progressType;
		ProgressValue = progressValue;
		MessageKey = message;
	}

	public TutorialPointer Pointer { get; private set; }

	public PointerTargetType TargetType { get; private set; }

	public object Target { get; private set; }

	public TutorialProgressType ProgressType { get; private set; }

	public string ProgressValue { get; private set; }

	public string MessageKey { get; private set; }

	public PointerTargetType DestinationType { get; private set; }

	public object Destination { get; private set; }

	public void AddDestinationData(PointerTargetType destinationType, object destination) {
		DestinationType = destinationType;
		Destination = destination;
	}

	public bool IsExpectedEvent(TutorialProgressEvent progressEvent) {
		if (progressEvent.TutorialProgressType == ProgressType) {
			return ProgressValue == string.Empty || progressEvent.ProgressValue == ProgressValue;
		}

		return false;
	}
}
