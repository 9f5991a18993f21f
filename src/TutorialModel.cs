/*
 * Holds one tutorial's id, step list, start delay and one-shot flag in readonly fields; delay
 * defaults to zero and one-shot to true.
 */
using System.Collections.Generic;

public class TutorialModel {
	public readonly string Id;
	public readonly List<TutorialStepData> Steps;
	public readonly float Delay;
	public readonly bool OneShot;

	public TutorialModel(string id, List<TutorialStepData> stepData, float delay = 0.0f, bool oneShot = true) {
		Id = id;
		Steps = stepData;
		Delay = delay;
		OneShot = oneShot;
	}
}
