using UnityEngine;
using UnityEngine.UI;

public class BattleLostWindow : UIWindow {
    private enum UserOption { REVIVE, SURRENDER }

	[SerializeField] private Button reviveButton;
	[SerializeField] private Button surrenderButton;
	[SerializeField] private Text bannerText;
	[SerializeField] private Text reviveText;
	[SerializeField] private Text surrenderText;
    [SerializeField] private Text goldText;

	private bool _shouldAnimateGoldText;
	private UserOption _selectedOption;
	private int _goldDecrement = 2;

	public override void Show() {
        base.Show();
        SystemModel.AudioManager.PlaySoundEffect(UserInterfaceSFX.GetUserInterfaceSoundEffect(UserInterfaceSoundEffectEnum.UI_BATTLE_LOST.ToString()));
    }

	public override void OnShowComplete() {
		base.OnShowComplete();
		Enable();
	}

	public override void OnHideComplete() {
		base.OnHideComplete();
        switch (_selectedOption) {
            case UserOption.REVIVE:
                HandleRevive();
                break;
            case UserOption.SURRENDER:
                HandleSurrender();
                break;
        }
	}

	protected override void Awake() {
		base.Awake();
		WindowName = WindowType.BATTLE_LOST.ToString();
		bannerText.text = LocalizationManager.GetText("ui-defeat");
		reviveText.text = string.Format("{0} {1}", LocalizationManager.GetText("ui-revive"), BattleModel.GoldToRevive);
		surrenderText.text = LocalizationManager.GetText("ui-give-up");
		surrenderButton.gameObject.SetActive(BattleModel.BattleId != GameModel.TutorialLevelId);
		goldText.text = GameModel.CurrencyModel.Gold.ToString();
		if (BattleModel.GoldToRevive > GameModel.CurrencyModel.Gold) {
			reviveButton.interactable = false;
		}
	}

	protected override void Update() {
		base.Update();
		if (_shouldAnimateGoldText) {
			AnimateGold();
		}
	}

	// Robbing gold, using a over time decrement
	// Keep updating till the shown gold reaches the remaining gold.
	private void AnimateGold() {
		int shownGold = int.Parse(this.goldText.text);
		if (shownGold > GameModel.CurrencyModel.Gold) {
			this.goldText.text = (shownGold - _goldDecrement).ToString();
			_goldDecrement += _goldDecrement;
		}
		else {
			_shouldAnimateGoldText = false;
			this.goldText.text = GameModel.CurrencyModel.Gold.ToString();

			WindowManager.CloseCurrentWindow();
		}
	}

	// When someone clicks revive, we start removing gold at a faster and faster pace (juice!).
	private void OnReviveClickedCallback() {
		Disable();
		_selectedOption = UserOption.REVIVE;
		GameModel.CurrencyModel.DecrementGold(BattleModel.GoldToRevive, "revive");
		AppEvents.FireDialogEvent(gameObject.name, "revive", BattleModel.GoldToRevive.ToString());
		_shouldAnimateGoldText = true;
	}

	private void OnSurrenderClickedCallback() {
		Disable();
		_selectedOption = UserOption.SURRENDER;
		WindowManager.CloseCurrentWindow();
	}

	// Resets the warrior stats and reloads Battle Scene when on Revive (keeps inventory from before)
	private void HandleRevive() {
		BattleModel.ResetWarriors();
		SystemModel.LoadingScreen.Load (new WaveLoadingProfile(BattleModel.CurrentWave + 1, true), true);
	}

	// Reset the level on the Battle. Load the Map Scene.
	private void HandleSurrender() {
		SystemModel.LoadingScreen.Load(new MapLoadingProfile("quit"), true);
	}

    // Activate the buttons to give the user the various options.
	private void Enable() {
		if (GameModel.CurrencyModel.Gold >= BattleModel.GoldToRevive) {
			reviveButton.onClick.AddListener(OnReviveClickedCallback);	
		}
		surrenderButton.onClick.AddListener(OnSurrenderClickedCallback);	
	}

	// So that multiple items cannot be selected.
	private void Disable() {
		reviveButton.onClick.RemoveAllListeners();
		surrenderButton.onClick.RemoveAllListeners();
	}
}
