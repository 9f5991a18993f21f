/*
 * Turns tutorial JSON into TutorialModel objects and adds each to GameModel.Tutorials under its
 * id. LoadTutorialData walks the top-level "tutorials" array, ParseTutorial reads each entry's
 * fields, and ParseSteps builds the step list. Enum fields are converted from their names, and
 * targets become either grid positions or plain strings through ParseTargetObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialParser : MonoBehaviour {
	// Loads set in array by JSON reader.
	public static void LoadTutorialData(string tutorialText) {
        var jsonNode = SimpleJSON.JSON.Parse(tutorialText);
        foreach (SimpleJSON.JSONClass eventNode in jsonNode["tutorials"].AsArray) {
        	ParseTutorial(eventNode);
        }
    }

	private static void ParseTutorial(SimpleJSON.JSONClass tutorialData) {
		string tutorialId = tutorialData["id"].Value;
		List<TutorialStepData> stepData = ParseSteps(tutorialData["steps"].AsArray);
		float delay = tutorialData["delay"].AsFloat;
		bool isOneShot = tutorialData["isOneShot"].AsBool;
		GameModel.Tutorials.Add(tutorialId, new TutorialModel(tutorialId, stepData, delay, isOneShot));
	}

	private static List<TutorialStepData> ParseSteps(SimpleJSON.JSONArray tutorialSteps) {
		var stepsData = new List<TutorialStepData>();
		TutorialStepData stepData;
		foreach (SimpleJSON.JSONClass node in tutorialSteps) {
			// Enum.Parse here is case-sensitive and throws when the text names no member, so every
			// step needs valid pointer, progressType and targetType strings.
			var pointer = (TutorialPointer)System.Enum.Parse(typeof(TutorialPointer), node["pointer"].Value);
			var progressType = (TutorialProgressType)System.Enum.Parse(typeof(TutorialProgressType), node["progressType"].Value);
			var targetType = (PointerTargetType)System.Enum.Parse(typeof(PointerTargetType), node["targetType"].Value);
			var target = ParseTargetObject(targetType, node["targetValue"].Value);
			string messageKey = node["messageKey"].Value;
			stepData = new TutorialStepData(pointer, targetType, target, progressType, node["progressValue"].Value, messageKey);

			// Only DRAG steps read destination fields; other steps keep DestinationType at its
			// default and Destination null.
			if (pointer == TutorialPointer.DRAG) {
				var destinationType = (PointerTargetType)System.Enum.Parse(typeof(PointerTargetType), node["destinationType"].Value);
				var destination = ParseTargetObject(destinationType, node["destinationValue"].Value);
				stepData.AddDestinationData(destinationType, destination);
			}

			stepsData.Add(stepData);
		}

		return stepsData;
	}

	private static object ParseTargetObject(PointerTargetType targetType, string target) {
		if (targetType == PointerTargetType.TILE) {
			var coordinates = target.Split(',');
			// TILE targets are "x,y" text, e.g. "2,3" gives GridPos x=2, y=3; parts after the
			// second are ignored and fewer than two parts throw.
			return new GridPos { x = int.Parse(coordinates[0]), y = int.Parse(coordinates[1]) };
		}

		// Every other target type keeps the raw string, which TutorialView treats as a warrior
		// name for WARRIOR targets.
		return target;
	}
}
