/*
 * Shows one tutorial step on screen: it instantiates an arrow or hand pointer, places it over a
 * warrior, a board tile or the first battle buff, and sets the localised message. Drag steps loop
 * a DOTween sequence that moves the hand from target to destination. _pointer and _dragSequence
 * track only the current step, and ClearTutorial stops the tween, plays the pointer's Vanish
 * trigger and destroys it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : MonoBehaviour {
	[SerializeField] private GameObject arrowPrefab;
	[SerializeField] private GameObject handPrefab;
	[SerializeField] private Text messageText;

	private TutorialStepData _stepData;
	private GameObject _pointer;
	private Sequence _dragSequence;

	// Each tutorial is grouped by steps. Where for each distinct tutorial step, we show the correct pointer.
	// It also shows the message associated with the tutorial step. Eg. Merge your warriors to source a stronger one!
	public void CreateTutorial(TutorialStepData stepData) {
		_stepData = stepData;
		_pointer = SetupPointer(_stepData.Pointer);
		if (_stepData.Pointer == TutorialPointer.ARROW) {
			PositionPointer(_pointer, _stepData.TargetType, _stepData.Target);
		}
		else {
			// Every pointer other than ARROW goes through the drag path, so the hand is tweened
			// instead of placed once.
			ShowDragTutorial(_stepData);
		}

		if (stepData.MessageKey != string.Empty) {
			messageText.text = LocalizationManager.GetText(stepData.MessageKey);
		}
		else {
			messageText.text = string.Empty;
		}
	}

	// When the user needs to drag a warrior on top of another warrior, the tutorial hand pointer will depict that.
	// So, we want to tween the hand pointer instead of just positioning the pointer.
	public void ShowDragTutorial(TutorialStepData stepData) {
		// The pointer is first placed at the destination only to capture that position, then moved
		// to the target where each loop starts.
		PositionPointer(_pointer, stepData.DestinationType, stepData.Destination);
		Vector3 initialTargetPosition = _pointer.transform.position;
		PositionPointer(_pointer, stepData.TargetType, stepData.Target);

		_dragSequence = DOTween.Sequence();
		// This sets DOTween's global default ease, which affects every tween created afterwards,
		// not only this sequence.
		DOTween.defaultEaseType = Ease.Linear;
		// Each loop moves the hand to the destination over 2 seconds, waits 0.2 seconds, then
		// restarts from the target.
		_dragSequence.Append(_pointer.transform.DOMove(initialTargetPosition, 2));
		_dragSequence.AppendInterval(0.2f);
		_dragSequence.OnComplete(() => _dragSequence.Restart(true));
		_dragSequence.Play();
	}

	public void ClearTutorial(bool immediate = false) {
		if (_dragSequence != null) {
			_dragSequence.Kill(false);
			_dragSequence = null;
		}

		if (_pointer != null) {
			// The Vanish trigger needs an Animator on the pointer or a child; the non-immediate
			// path destroys the pointer one second later.
			_pointer.GetComponentInChildren<Animator>().SetTrigger("Vanish");
			if (!immediate) {
				StartCoroutine(DestroyPointer(_pointer));
			}
			else {
				Destroy(_pointer);
			}
		}
		
		messageText.text = string.Empty;
	}

	private GameObject SetupPointer(TutorialPointer pointer) {
		switch (pointer) {
			case TutorialPointer.ARROW:
				return Instantiate(arrowPrefab);
			case TutorialPointer.DRAG:
				return Instantiate(handPrefab);
			default:
				return Instantiate(arrowPrefab);
		}
	}

	private void PositionPointer(GameObject pointer, PointerTargetType targetType, object target) {
		Vector3 spawnPosition = GetTargetPosition(targetType, target);
		// Parented under this view's parent with worldPositionStays false, so it lives in the same
		// UI space as the view.
		pointer.transform.SetParent(gameObject.transform.parent, false);
		// Buff positions are assigned straight to the transform; warrior and tile points are
		// converted to viewport coordinates from 0 to 1 and pinned through both anchors.
		if (targetType == PointerTargetType.BUFF) {
			pointer.transform.position = spawnPosition;
		}
		else {
			Vector2 normalisedPosition = Camera.main.WorldToViewportPoint(spawnPosition);
			pointer.GetComponent<RectTransform>().anchorMin = normalisedPosition;
			pointer.GetComponent<RectTransform>().anchorMax = normalisedPosition;
		}
	}

	private Vector3 GetTargetPosition(PointerTargetType targetType, object target) {
		Vector3 targetPosition = Vector3.zero;
		switch (targetType) {
			case PointerTargetType.WARRIOR:
				var warrior = FindWarrior(target as string);
				targetPosition = warrior.transform.position;
				// Raised by the height of the first child mesh's bounds so the arrow sits above
				// the warrior's pivot.
				targetPosition.y += warrior.GetComponentInChildren<MeshRenderer>().bounds.size.y;
				break;
			case PointerTargetType.TILE:
				// Worked example with TileSize 1, Columns 5, Rows 5, BoardOffsetY 0: columnWidth
				// 4, rowHeight 3, start (-2, 1.5); tile (1,2) gives x = -1, y = 1.5 - 2 + 0.5 = 0,
				// and tile (0,0) gives (-2, 2).
				float columnWidth = GameModel.TileSize * (BattleModel.Columns - 1);
				float rowHeight = GameModel.TileSize / 2f * (BattleModel.Rows + 1);
				var gridPos = (GridPos)target;
				targetPosition = new Vector3(-columnWidth / 2, rowHeight / 2 + GameModel.BoardOffsetY);
				targetPosition.x += GameModel.TileSize * gridPos.x;
				targetPosition.y += -GameModel.TileSize * gridPos.y + GameModel.TileSize / 2f;
				break;
			case PointerTargetType.BUFF:
				// Always points at the first buff instance, so the list must hold at least one.
				targetPosition = BattleModel.BattleBuffs.BuffInstances[0].transform.position;
				break;
		}

		return targetPosition;
	}

	/// <summary>
	/// Players are searched before enemies, so a name found on both sides resolves to the player;
	/// no match throws.
	/// </summary>
	private WarriorView FindWarrior(string warriorName) {
		foreach (var warrior in BattleModel.Players) {
			if (warrior.Stats.WarriorName == warriorName) {
				return warrior;
			}
		}

		foreach (var warrior in BattleModel.Enemies) {
			if (warrior.Stats.WarriorName == warriorName) {
				return warrior;
			}
		}

		throw new UnityException(string.Format("Tutorial system is trying to point to the warrior {0} who doesn't exist!", warriorName));
	}

	private IEnumerator DestroyPointer(GameObject pointer) {
		// One second gives the Vanish animation time to play before the pointer is removed.
		yield return new WaitForSeconds(1);
		Destroy(pointer);
	}
}
