using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelDetailPopUp : MonoBehaviour {
    [SerializeField] private Text battleNameText;
    [SerializeField] private Text waveCountText;
    [SerializeField] private Text recommendedLevelText;
    [SerializeField] private Text goText;
    [SerializeField] private Button panelButton;

    private LevelDetailModel _levelDetailStats;
    private string _mapNodeId;
    private Action<string, string> _onPressed;
    private Transform _nodeTransform;

    public void Init(LevelDetailModel levelDetailStats, string mapNodeId, Transform nodeTransform, Action<string, string> onPressed) {
        _levelDetailStats = levelDetailStats;
        _mapNodeId = mapNodeId;
        _onPressed = onPressed;
        _nodeTransform = nodeTransform;

        battleNameText.text = _levelDetailStats.name;
        waveCountText.text = string.Format(LocalizationManager.GetText("ui-map-level-detail-waves"), _levelDetailStats.waveCount.ToString());
        recommendedLevelText.text = string.Format(LocalizationManager.GetText("ui-map-level-detail-level"), _levelDetailStats.recommendedLevel.ToString());
        goText.text = LocalizationManager.GetText("ui-map-level-detail-go");
    }

    public void Update() {
        AppUtils.AlignUIWithObject(_nodeTransform.position, GetComponent<RectTransform>());
    }

    private void Awake() {
        panelButton.onClick.AddListener(OnBattleClicked);
    }

    // Listens for the click of the pop up, instead of the button
    // Because if the button is pressed quickly twice, the panel will get stuck,
    // since it is animating to show/hide when the second button press triggers.
    // This way we check and close the panel straight away.
    private void OnBattleClicked() {
        panelButton.onClick.RemoveListener(OnBattleClicked);
        _onPressed(_levelDetailStats.battleId, _mapNodeId);
    }
} 
