/// <summary>
/// Event carrying a tutorial progress type and an optional value, empty by default, that steps
/// match against; GetName returns the runtime type name.
/// </summary>
public class TutorialProgressEvent : IEvent {
	public TutorialProgressEvent(TutorialProgressType type, string value = "") {
		this.TutorialProgressType = type;
		ProgressValue = value;
	}

	public TutorialProgressType TutorialProgressType { get; private set; }

	public string ProgressValue { get; private set; }

	public string GetName() {
		return this.GetType().ToString();
	}

	public object GetData() {
		return new object();
	}
}
