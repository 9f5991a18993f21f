/*
 * Builds and drives the battle HUD: the turn timer, the end-turn button, the move pieces, the buff
 * bar, floating combat text and a status bar for each warrior. Init must run first, because it
 * wires the timer callback and the end-turn button, picks the unlocked buff prefabs, rebuilds the
 * buff bar from BattleModel and creates the status bars. The class shares turn state with
 * BattleModel: ResetForPlayerTurn sets PlayerMovesRemaining, ReduceMovePieces lowers it, and the
 * end-turn button reads it. Most animations are DOTween sequences that create a temporary UI
 * clone, tween it, then destroy it and call the caller's completion callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BattleUIView : MonoBehaviour
{
    /// <summary>
    /// Maximum number of buffs.
    /// </summary>
    private const int MAX_BUFFS = 6;
    
    private const int SMALL_TEXT_SIZE = 42;
    private const int MEDIUM_TEXT_SIZE = 60;
    private const int LARGE_TEXT_SIZE = 96;
    
    [SerializeField] private GameObject timerGroup;
    [SerializeField] private GameObject buffGroup;
    [SerializeField] private TimerView timerView;
    [SerializeField] private Text battleStatText;
    [SerializeField] private GameObject turnStatusGroup;
    [SerializeField] private Button endTurnButton;
    [SerializeField] private Image[] movePieces;
    [SerializeField] private GameObject[] buffPrefabs;
    [SerializeField] private Text buffTooltipText;
    [SerializeField] private GameObject statusBarPrefab;
    [SerializeField] private Animator animator;

    private bool _isShown;
    private Action _onTimeUp;
    
    [SerializeField] [Header("Camera Shake Settings")]
    private CameraShakeSettings specialAttackCameraShakeSettings;
    [SerializeField] private CameraShakeSettings criticalAttackCameraShakeSettings;
    
    private int _movePieceCounter = 0;
    
    private List<GameObject> _availableBuffPrefabs;

    private Sequence _descriptionSequence;
    /// <summary>
    /// Keyed by the warrior each bar tracks; entries leave only through RemoveStatusBar.
    /// </summary>
    private Dictionary<WarriorView, WarriorStatusBar> _statusBars = new Dictionary<WarriorView, WarriorStatusBar>();

    private void Awake() {
        // The view reparents itself under the scene object named "Canvas", keeping its local
        // layout (worldPositionStays false), and starts with the interactive parts disabled.
        Canvas mainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        transform.SetParent(mainCanvas.transform, false);
        ToggleInteractiveUIShown(false);
    }

    public void Init(float turnTime, Action OnTurnEnd, Action OnTimeUp, List<WarriorView> players, List<WarriorView> enemies) {
        timerView.Init(turnTime);
        
        _onTimeUp = OnTimeUp;

        // The button ignores clicks once BattleModel.PlayerMovesRemaining has reached zero, so
        // OnTurnEnd is called only while at least one move remains.
        endTurnButton.onClick.AddListener(() => {
            if (BattleModel.PlayerMovesRemaining <= 0) {
                return;
            }

            OnTurnEnd();
        });

        _availableBuffPrefabs = DetermineAvailableBuffs();

        InitBuffs();
        CreateWarriorStatusBars(players, enemies);
    }

    /// <summary>
    /// The status bars are parented to the Canvas rather than to this view, so they must be
    /// destroyed explicitly here.
    /// </summary>
    public void Destroy() {
        foreach (WarriorStatusBar warriorStatusBar in _statusBars.Values) {
            Destroy(warriorStatusBar.gameObject);
        }
    }

    public void UpdateView() {
        timerView.UpdateTimer();

        foreach (WarriorStatusBar statusBar in _statusBars.Values) {
            statusBar.UpdateBarPosition();
        }
    }

    public void ToggleInteractiveUIShown(bool show) {
        // The buffs are looked up again on every call, so buffs added later also follow the
        // current state.
        DraggableBuff[] buffs = buffGroup.GetComponentsInChildren<DraggableBuff>();
        for (int i = 0; i < buffs.Length; i++) {
            buffs[i].SetEnabled(show);
        }

        // _isShown is stored so that GenerateBuff can give a newly added buff the same enabled
        // state as the others.
        _isShown = show;
        endTurnButton.interactable = show;
                
        animator.SetBool("isEnabled", show);
    }

    public void ResetForPlayerTurn() {
        // The number of moves equals the number of move pieces; with 3 pieces the player gets 3
        // moves, and ReduceMovePieces hides them left to right.
        for (int i = 0; i < movePieces.Length; i++) {
            movePieces[i].enabled = true;
        }

        BattleModel.PlayerMovesRemaining = movePieces.Length;
        _movePieceCounter = 0;
        timerView.StartTimer(_onTimeUp);
    }

    public void ResetForEnemyTurn() {
        timerView.StopTimer();
    }

    public void AnimateOverlayMessage(string turn, Action onAnimationComplete) {
        Vector3 pos = Vector3.zero;

        // A clone of the turnStatusGroup template is made for each message; the TurnStatusGroup
        // calls onAnimationComplete and then destroys itself.
        GameObject go = Instantiate(turnStatusGroup.gameObject, pos, Quaternion.identity) as GameObject;
        TurnStatusGroup statusGroup = go.GetComponent<TurnStatusGroup>();
        statusGroup.transform.SetParent(transform, false);
        
        statusGroup.AnimateIn(turn, onAnimationComplete);
    }

    public void AnimateDamageText(TextAnimationParams textParams, Action onAnimationComplete) {
        Vector3 newPos = battleStatText.transform.position;
        newPos.y += 20f;
        
        GameObject textGO = Instantiate(battleStatText.gameObject, newPos, Quaternion.identity) as GameObject;
        textGO.transform.SetParent(transform, false);
        
        Text infoText = textGO.GetComponent<Text>();
        
        infoText.text = textParams.Text;
        
        // Target must be a WarriorView, because its GameObject is used as the anchor for the text
        // and for any secondary label.
        WarriorView statusBarWarriorView = textParams.Target as WarriorView;
        
        GameObject target = statusBarWarriorView.gameObject;

        // Each animation type sets the colour and size of the number; Critical, Blocked, Counter
        // and Poison also float a smaller localized label in the same colour, and Special and
        // Critical shake the camera.
        switch (textParams.TextAnimType) {
            case TextAnimType.Regular:
                infoText.color = Color.yellow;
                infoText.fontSize = MEDIUM_TEXT_SIZE;
                break;
            case TextAnimType.Special:
                infoText.color = Color.yellow;
                infoText.fontSize = MEDIUM_TEXT_SIZE;
                CameraUtils.ShakeCamera(specialAttackCameraShakeSettings);
                break;
            case TextAnimType.Critical:
                infoText.color = Color.red;
                infoText.fontSize = LARGE_TEXT_SIZE;
                AnimateSecondaryText(LocalizationManager.GetText("battle_text_critical"), infoText.color, target);
                CameraUtils.ShakeCamera(criticalAttackCameraShakeSettings);
                break;
            case TextAnimType.Blocked:
                infoText.color = new Color(1, 0.5f, 0, 1);
                infoText.fontSize = MEDIUM_TEXT_SIZE;
                AnimateSecondaryText(LocalizationManager.GetText("battle_text_block"), infoText.color, target);
                break;
            case TextAnimType.Restored:
                infoText.color = Color.green;
                infoText.fontSize = MEDIUM_TEXT_SIZE;
                break;
            case TextAnimType.Counter:
                infoText.color = new Color(1, 0.5f, 0, 1);
                infoText.fontSize = MEDIUM_TEXT_SIZE;
                AnimateSecondaryText(LocalizationManager.GetText("battle_text_counter"), infoText.color, target);
                break;
            case TextAnimType.Poison:
                infoText.color = new Color(0.04f, 0.54f, 0.2f, 1);
                infoText.fontSize = LARGE_TEXT_SIZE;
                AnimateSecondaryText(LocalizationManager.GetText("battle_text_poison"), infoText.color, target);
                break;
        }

        // A non-empty Text must parse as an integer; a Restored amount is negated, so "25" sends
        // -25 to AnimateBarHealth while a hit of "25" sends 25.
        if (textParams.Text != string.Empty) {
            int newHealth = textParams.TextAnimType == TextAnimType.Restored ? -int.Parse(textParams.Text) : int.Parse(textParams.Text);

            if (_statusBars.ContainsKey(statusBarWarriorView)) {
                _statusBars[statusBarWarriorView].AnimateBarHealth(newHealth);
            }
        }

        AppUtils.AlignUIWithObject(target.transform.position, infoText.rectTransform);
        
        Vector3 destination = textGO.transform.localPosition;
        destination.y += 50f;

        // The timeline fades in over 0.1 s, then rises 50 local units while fading out over 0.8 s,
        // about 0.9 s in all, before the clone is destroyed and the callback runs.
        Sequence sequence = DOTween.Sequence();

        sequence.Append(DOTween.ToAlpha(() => infoText.color, value => infoText.color = value, 1f, 0.1f));
        sequence.SetEase(Ease.InQuad);
        sequence.Append(textGO.transform.DOLocalMove(destination, 0.8f));
        sequence.Join(DOTween.ToAlpha(() => infoText.color, value => infoText.color = value, 0f, 0.8f));

        sequence.OnComplete(() => {
            Destroy(textGO);
            onAnimationComplete();
        });

        sequence.Play();
    }

    /// <summary>
    /// Plays a fire-and-forget label with no callback: small text at full alpha that rises 50 units
    /// and fades out over 0.8 s on its own sequence.
    /// </summary>
    public void AnimateSecondaryText(string text, Color textColor, GameObject target, float offset = 10) {
        Vector3 newPos = battleStatText.transform.position;
        newPos.y -= 30;
        newPos.x += 25;

        GameObject textGO = Instantiate(battleStatText.gameObject, newPos, Quaternion.identity) as GameObject;
        textGO.transform.SetParent(transform, false);
        
        Text infoText = textGO.GetComponent<Text>();
        
        infoText.text = text;
        // Alpha is forced to 1 so that the fade-out always starts fully visible.
        textColor.a = 1;
        infoText.color = textColor;
        infoText.fontSize = SMALL_TEXT_SIZE;
        
        AppUtils.AlignUIWithObject(target.transform.position, infoText.rectTransform);
        
        Vector3 destination = textGO.transform.localPosition;
        destination.y += 50f;
        
        Sequence sequence = DOTween.Sequence();
        
        sequence.SetEase(Ease.InQuad);
        sequence.Append(textGO.transform.DOLocalMove(destination, 0.8f));
        sequence.Join(DOTween.ToAlpha(() => infoText.color, value => infoText.color = value, 0f, 0.8f));

        sequence.OnComplete(() => {
            Destroy(textGO);
        });

        sequence.Play();
    }

    /// <summary>
    /// Hides the next move piece in order and spends one move.
    /// </summary>
    public void ReduceMovePieces() {
        movePieces[_movePieceCounter].enabled = false;
        _movePieceCounter++;
        
        BattleModel.PlayerMovesRemaining--;
    }

    public bool GenerateBuff(Vector3 buffOrigin, Action onAnimationCompleted, string buffName = "") {
        // Whether a buff can be created is read once, before any animation, and is what the method
        // returns; when it is false an empty sequence is still played.
        bool buffGeneratedSuccsesfully = BattleModel.BattleBuffs.CanCreateBuff;

        Sequence sequence = DOTween.Sequence();

        if (buffGeneratedSuccsesfully) {
            // A random unlocked prefab is the default. A non-empty buffName replaces it with the
            // last unlocked prefab whose name matches exactly; if nothing matches, the random
            // choice stays.
            GameObject chosenBuffPrefab = _availableBuffPrefabs[Random.Range(0, _availableBuffPrefabs.Count)];

            if (buffName != string.Empty) {
                foreach (GameObject buffPrefab in _availableBuffPrefabs) {
                    if (buffPrefab.name == buffName) {
                        chosenBuffPrefab = buffPrefab;
                    }
                }
            }
            
            // Two instances are made: dropInstance is a non-clickable copy that flies from
            // buffOrigin, and buffInstance is the real buff registered in BattleModel.
            GameObject dropInstance = Instantiate(chosenBuffPrefab);
        
            dropInstance.GetComponent<Button>().enabled = false;
            
            GameObject buffInstance = Instantiate(chosenBuffPrefab);
            
            BattleModel.BattleBuffs.AddBuff(chosenBuffPrefab, buffInstance);

            bool hideBuffBarWhenDone = false;
            
            // A hidden buff bar is shown for the flight so the new slot has a position, then
            // hidden again when the animation completes.
            if (buffGroup.activeSelf == false) {
                buffGroup.SetActive(true);
                hideBuffBarWhenDone = true;
            }

            buffInstance.transform.SetParent(buffGroup.transform);
            // The real buff waits at zero scale in the bar; after the 0.2 s delay its world
            // position becomes the target of the 0.4 s flight.
            buffInstance.transform.localScale = Vector3.zero;
            
            dropInstance.transform.SetParent(GameObject.Find("Canvas").transform, false);
            
            AppUtils.AlignUIWithObject(buffOrigin, dropInstance.GetComponent<RectTransform>());
            
            sequence.AppendInterval(0.2f);
            sequence.OnComplete(() => {
                buffInstance.transform.SetParent(GameObject.Find("Canvas").transform);
            
                Sequence buffSequence = DOTween.Sequence();

                buffSequence.Append(dropInstance.transform.DOMove(buffInstance.transform.position, 0.4f));
                
                buffSequence.OnComplete(() => { 
                    Destroy(dropInstance);
                    buffInstance.transform.SetParent(buffGroup.transform);
                    buffInstance.transform.localScale = Vector3.one;

                    if (hideBuffBarWhenDone) {
                        buffGroup.SetActive(false);
                    }
                    
                    // After the buff is placed, every buff in the bar, including the new one, is
                    // set to match the current interactive state.
                    DraggableBuff[] buffs = buffGroup.GetComponentsInChildren<DraggableBuff>();
                    for (int i = 0; i < buffs.Length; i++) {
                        buffs[i].SetEnabled(_isShown);
                    }
                    
                    onAnimationCompleted();

                    SystemModel.EventManager.TriggerEvent(new TutorialProgressEvent(TutorialProgressType.BUFF_OBTAINED, chosenBuffPrefab.name));
                });
                
                buffSequence.Play();
            });    
        }
        
        sequence.Play();

        return buffGeneratedSuccsesfully;
    }

    public void RemoveAndRepositionBuffs(GameObject buffToRemove, Vector3 originalPosition) {
        // The index is one past the removed buff. Each later sibling moves to the previous
        // sibling's position over 0.1 s, so a gap at slot 2 is filled by slot 3, slot 3's old
        // place by slot 4, and so on.
        int buffToRemoveSiblingIndex = buffToRemove.transform.GetSiblingIndex() + 1;

        Vector3 origPos = originalPosition;
        
        Sequence sequence = DOTween.Sequence();

        if (buffGroup.transform.childCount > buffToRemoveSiblingIndex) {
            for (int i = buffToRemoveSiblingIndex; i < buffGroup.transform.childCount; i++) {
                sequence.Join(buffGroup.transform.GetChild(i).DOMove(origPos, 0.1f));
                origPos = buffGroup.transform.GetChild(i).position;
            }    
        }
        
        sequence.OnComplete(() => {
            // The sibling index is read when the tween finishes; moving does not change the
            // hierarchy, so it still refers to the removed buff's slot in BattleBuffs.
            BattleModel.BattleBuffs.RemoveBuff(buffToRemove.transform.GetSiblingIndex());
                        
            Destroy(buffToRemove);
        });
        
        sequence.Play();
        
        ShowBuffDescription(string.Empty);
    }
    
    /// <summary>
    /// Any earlier timer is killed so that only the latest description is cleared, 3 s after it was
    /// set; passing an empty string clears the text at once.
    /// </summary>
    public void ShowBuffDescription(string description) {
        buffTooltipText.text = description;

        if (_descriptionSequence != null) {
            _descriptionSequence.Kill();    
        }
        
        _descriptionSequence = DOTween.Sequence();
        _descriptionSequence.AppendInterval(3f);
        _descriptionSequence.OnComplete(() => {
            buffTooltipText.text = string.Empty;
            _descriptionSequence = null;
        });
        
        _descriptionSequence.Play();
    }

    /// <summary>
    /// Bars are added as first siblings of the Canvas, so they draw behind the rest of its UI. A
    /// warrior that appears twice across both lists makes Dictionary.Add throw.
    /// </summary>
    public void CreateWarriorStatusBars(List<WarriorView> players, List<WarriorView> enemies) {
        Transform canvasTransform = GameObject.Find("Canvas").transform;
        
        foreach (WarriorView warriorView in players) {
            GameObject statusBarGO = Instantiate(statusBarPrefab);
            statusBarGO.transform.SetParent(canvasTransform, false);
            statusBarGO.transform.SetAsFirstSibling();
            WarriorStatusBar statusBar = statusBarGO.GetComponent<WarriorStatusBar>();
            
            statusBar.Init(true, warriorView);
            
            _statusBars.Add(warriorView, statusBar);
        }
        
        foreach (WarriorView warriorView in enemies) {
            GameObject statusBarGO = Instantiate(statusBarPrefab);
            statusBarGO.transform.SetParent(canvasTransform, false);
            statusBarGO.transform.SetAsFirstSibling();
            WarriorStatusBar statusBar = statusBarGO.GetComponent<WarriorStatusBar>();
            
            statusBar.Init(false, warriorView);
            
            _statusBars.Add(warriorView, statusBar);
        }
    }

    public void RemoveStatusBar(WarriorView warriorView) {
        if (_statusBars.ContainsKey(warriorView) == false) {
            return;
        }
        
        Destroy(_statusBars[warriorView].gameObject);
        _statusBars.Remove(warriorView);
    }
    
    /// <summary>
    /// A null list toggles every bar; otherwise only the listed warriors that still have a bar are
    /// shown or hidden.
    /// </summary>
    public void ToggleStatusIndicators(bool show, List<WarriorView> warriorsToTarget = null) {
        List<WarriorStatusBar> statusBarsToToggle = new List<WarriorStatusBar>();

        if (warriorsToTarget == null) {
            foreach (WarriorStatusBar statusBar in _statusBars.Values) {
                statusBarsToToggle.Add(statusBar);
            }
        } else {
            foreach (WarriorView warriorToTarget in warriorsToTarget) {
                if (_statusBars.ContainsKey(warriorToTarget)) {
                    statusBarsToToggle.Add(_statusBars[warriorToTarget]);
                }
            }
        }
        
        foreach (WarriorStatusBar statusBar in statusBarsToToggle) {
            if (show) {
                statusBar.Show(null);    
            }
            else {
                statusBar.Hide(); 
            }
        }
    }

    private void InitBuffs() {
        // The instance list is rebuilt from CurrentBuffs, so the instances keep the same order as
        // the stored prefabs.
        BattleModel.BattleBuffs.BuffInstances.Clear();
        
        foreach (GameObject buff in BattleModel.BattleBuffs.CurrentBuffs) {
            GameObject buffInstance = Instantiate(buff);
            buffInstance.transform.SetParent(buffGroup.transform);
            buffInstance.transform.localScale = Vector3.one;
            
            BattleModel.BattleBuffs.BuffInstances.Add(buffInstance);
        }
    }
    
    private List<GameObject> DetermineAvailableBuffs() {
        List<GameObject> availableBuffs = new List<GameObject>();

        foreach (GameObject buffPrefab in buffPrefabs) {
            // The prefab name is lowercased before the lookup, so a prefab named "FireBuff"
            // matches the unlocked entry "firebuff".
            if (GameModel.UnlockedBuffs.Contains(buffPrefab.name.ToLower())) {
                availableBuffs.Add(buffPrefab);
            }
        }

        return availableBuffs;
    }

    private void OnDestroy() {
        // The groups and the button are reactivated when the view is destroyed.
        timerGroup.SetActive(true);
        buffGroup.SetActive(true);
        endTurnButton.gameObject.SetActive(true);
    }
}
