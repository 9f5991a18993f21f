using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
    [SerializeField] TutorialView tutorialView;
    TutorialModel _currentTutorial;
    TutorialStepData _currentStep;
    List<TutorialStepData> _tutorialSteps = new List<TutorialStepData>();
    List<string> _completedTutorials;

    public void TriggerTutorial(string tutorialId)
    {
        if (_completedTutorials == null)
            LoadCompletedTutorials();

        //Empty tutorial id means no available tutorial at the moment to trigger.
        if (GameModel.Tutorials.ContainsKey(tutorialId))
        {
            //Let's see if this is a one shot tutorial. If it is,
            //have we already seen it?
            if (!GameModel.Tutorials[tutorialId].OneShot || !_completedTutorials.Contains(tutorialId))
            {
                _currentTutorial = GameModel.Tutorials[tutorialId];
                _tutorialSteps = new List<TutorialStepData>(_currentTutorial.Steps);
                StartCoroutine(ShowTutorial());
            }
        }
    }

    public void HandleEvent(TutorialProgressEvent progressEvent)
    {
        //Checks the current step to see if the event is one the 
        //tutorial system is waiting on. If so, proceed to next step.
        if (_currentStep != null && _currentStep.IsExpectedEvent(progressEvent))
        {
            tutorialView.ClearTutorial(false);
            ProgressTutorialStep();
        }
    }

    public void ClearTutorial()
    {
        tutorialView.ClearTutorial(true);
    }

    /// <summary>
    /// Used primarily by the TooltipController to determine if it can trigger tooltips.
    /// </summary>
    public bool IsTutorialActive()
    {
        return _currentTutorial != null;
    }

    void LoadCompletedTutorials()
    {
        var completedString = PersistanceSystem.GetValueFor("Tutorials_Completed");
        _completedTutorials = new List<string>();
        foreach (var tutId in completedString.Split(','))
            _completedTutorials.Add(tutId);
    }

    IEnumerator ShowTutorial()
    {
        yield return new WaitForSeconds(_currentTutorial.Delay);
        ProgressTutorialStep();
    }

    void ProgressTutorialStep()
    {
        //If there are more steps left in the tutorial, continue to the next step.
        if (_tutorialSteps.Count > 0)
        {
            _currentStep = _tutorialSteps[0];

            //If the warrior is dead, the tutorial should not process the step.
            if (CanStepBePerformed(_currentStep))
            {
                tutorialView.CreateTutorial(_currentStep);
                _tutorialSteps.RemoveAt(0);
            }
            else //We've reached a stop, leave the tutorial with the state it has.
            {
                _currentTutorial = null;
                _currentStep = null;
            }
        }
        //Tutorial complete.
        else
        {
            _completedTutorials.Add(_currentTutorial.Id);
            _currentTutorial = null;
            _currentStep = null;

            //Save the completed tutorial to disk.
            PersistanceSystem.PersistData("Tutorials_Completed", _completedTutorials.ToArray(), ",");
        }
    }

    /// <summary>
    /// This function is called when a new level is loaded. The function will
    /// of course propagate to all Monobehaviours. It is used here to ensure the
    /// tutorial control is empty when we leave. The assumption is that a level
    /// load implies that the tutorial has ended.
    /// 
    /// In theory a complex level could load levels, but I can't see why a developer
    /// would want that!
    /// </summary>
    void OnLevelWasLoaded ()
    {
        //Leaving the level, so clear the tutorial out.
        if (_currentTutorial != null)
        {
            StopAllCoroutines();
            tutorialView.ClearTutorial(false);
            _currentTutorial = null;
            _currentStep = null;
        }
    }

    bool CanStepBePerformed(TutorialStepData stepData)
    {
        if (stepData.TargetType == PointerTargetType.WARRIOR)
            return FindWarrior(stepData.Target as string).Stats.Health > 0;

        return true;
    }

    WarriorView FindWarrior(string warriorName)
    {
        foreach (var warrior in BattleModel.Players)
        {
            if (warrior.Stats.WarriorName == warriorName)
                return warrior;
        }

        foreach (var warrior in BattleModel.Enemies)
        {
            if (warrior.Stats.WarriorName == warriorName)
                return warrior;
        }

        throw new UnityException(string.Format("Tutorial system is trying to access a warrior {0} who doesn't exist!", warriorName));
    }
}
