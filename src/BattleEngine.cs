/*
 * Runs one battle scene. Awake builds the UI instance and the controllers that need no grid.
 * SetupBattle then spawns the dungeon, prepares the grid and battle views, builds the remaining
 * controllers and registers the battle event listeners. StartBattle must come after SetupBattle,
 * because it uses the turn controller created there. When the turn controller reports an outcome,
 * a win advances the wave and a loss opens the defeat window.
 */
using System;
using System.Linq;
using UnityEngine;

public class BattleEngine : MonoBehaviour
{
	[SerializeField]
	private BattleView battleView;

	[SerializeField]
	private GridView gridView;

	[SerializeField]
	private BattleUIView battleUIView;

	[SerializeField]
	private BattleSFX battleSFX;

	/// <summary>
	/// Live copy made in Awake from the battleUIView prefab; every controller is given this copy,
	/// not the serialized field.
	/// </summary>
	private BattleUIView _battleUI;
	private TurnController _turnController;
	private CombatController _combatController;
	private TrapController _trapController;
	private CombatAnimationController _combatAnimationController;
	private MovementController _movementController;
	private EnemyController _enemyController;
	private StatusEffectController _statusEffectController;

	public void Awake()
	{
		_battleUI = Instantiate(battleUIView);
		BattleModel.GridController = new GridController();
		_combatController = new CombatController();
		_combatAnimationController = new CombatAnimationController(_battleUI, battleSFX);
		// StatusEffectController takes the animation controller, so that controller has to be
		// created first.
		_statusEffectController = new StatusEffectController(_battleUI, _combatAnimationController, battleSFX);
	}

	void Update()
	{
		if(GameModel.IsPaused)
		{
			return;
		}
		_combatAnimationController.Update();
		_battleUI.UpdateView();
	}

	private void OnDestroy()
	{
		// Cleanup runs only while a level is loading: the UI copy is destroyed and the listener
		// group is detached.
		if(Application.isLoadingLevel)
		{
			_battleUI.Destroy();
			Destroy(_battleUI.gameObject);
			// Removes in one call every listener that AddEventListener tagged with the
			// BattleEngine group.
			SystemModel.EventManager.DetachListenersByGroup(EventListenerGroupEnums.BattleEngine);
		}
	}

	public void SetupBattle()
	{
		var dungeon = Instantiate(BattleModel.BattleResources.dungeonPrefab);
		// Other code reaches the environment view through BattleModel; it is taken from a
		// component on the spawned dungeon.
		BattleModel.BattleEnvironmentView = dungeon.GetComponent<IBattleEnvironmentView>();

		gridView.Setup();
		battleView.Initialise();
		
		_movementController = new MovementController();
		_enemyController = new EnemyController(gridView);
		_trapController = new TrapController(_combatAnimationController, battleSFX);
		// OnBattleComplete is handed over as a callback, and this is how the end of a battle
		// returns to the engine.
		_turnController = new TurnController(_enemyController, OnBattleComplete, _battleUI, gridView, _combatAnimationController, _statusEffectController);

		// BuffDragHandler is static, so Init rebinds it to this battle's UI, grid and controllers.
		BuffDragHandler.Init(_battleUI, gridView, _combatAnimationController, _statusEffectController, battleSFX);
		// Each listener is keyed by the full type name of the event it handles.
		AddEventListener(new PlayerTouchedEventListener(_turnController, gridView), typeof(PlayerTouchedEvent).FullName);
		AddEventListener(new MoveWarriorEventListener(_movementController), typeof(MoveWarriorEvent).FullName);
		AddEventListener(new AttackWarriorEventListener(_combatController), typeof(AttackWarriorEvent).FullName);
		AddEventListener(new AttackBreakableEventListener(_combatController), typeof(AttackBreakableEvent).FullName);
		AddEventListener(new TriggerTrapsEventListener(_trapController), typeof(TriggerTrapsEvent).FullName);
		AddEventListener(new UpdateBattleStatusEventListener(_turnController), typeof(UpdateBattleStatusEvent).FullName);
		AddEventListener(new WarriorDefeatedEventListener(), typeof(WarriorDefeatedEvent).FullName);
		AddEventListener(new BreakableRemovedEventListener(_battleUI, gridView), typeof(BreakableRemovedEvent).FullName);
		AddEventListener(new BattleLoggerEventListener(), typeof(BattleLoggerEvent).FullName);
		AddEventListener(new CombatEventListener(_turnController, _combatAnimationController), typeof(CombatEvent).FullName);
		AddEventListener(new BattleUIEventListener(_battleUI), typeof(BattleUIEvent).FullName);
		BattleModel.GoldToRevive = BattleUtils.CalculateGoldToRevive();
	}

	public void StartBattle()
	{
		_turnController.Begin();
		// Wave music is capped at preset 7. A CurrentWave of 0 gives LEVEL_WAVE1, and a
		// CurrentWave of 9 still gives LEVEL_WAVE7.
		var waveNum = Math.Min(BattleModel.CurrentWave + 1, 7);
		// Enum.Parse throws if no MusicPreset member has the built name.
		var preset = (MusicPreset) Enum.Parse(typeof(MusicPreset), "LEVEL_WAVE" + waveNum);
		SystemModel.AudioManager.TransitionSnapshot(preset);
	}

	private void OnBattleComplete(bool playerWon)
	{
		SystemModel.EventManager.TriggerEvent(new HideTutorialEvent());
		if(playerWon)
		{
			// The trigger reports the wave that just ended, one past CurrentWave. For example,
			// CurrentWave 2 reports wave 3.
			var trigger = new WaveTrigger
			{
				battleId = BattleModel.BattleId,
				wave = BattleModel.CurrentWave + 1
			};
			// Advancing the wave is put off into the callback that is passed to the ON_WAVE_END
			// trigger check.
			Action callback = () =>
			{
				BattleModel.IncrementWave();
				// The comparison is made after the increment. With 3 total waves, a win at
				// CurrentWave 2 makes it 3 and ends the battle.
				if(BattleModel.CurrentWave == BattleModel.TotalWaves )
				{
					SystemModel.AudioManager.TransitionSnapshot ( MusicPreset.LEVEL_END );
					HandleBattleWon();
				}
				else
				{
					HandleWaveIncrement();
				}
			};
			TriggerSystem.CheckTrigger(trigger, TriggerType.ON_WAVE_END, callback);
		}
		else
		{
			SystemModel.AudioManager.TransitionSnapshot ( MusicPreset.LEVEL_END );
			HandleBattleLost();
		}
	}

	private void HandleBattleWon()
	{
		BattleUtils.CalculateTotalWarriorExperience();
		GameModel.SetNodeCompleted(BattleModel.NodeId);
		if(BattleModel.HasRewards)
		{
			SystemModel.WindowManager.OpenWindow(WindowType.BATTLE_WON);
		}
		else
		{
			// When there are no rewards, the battle-won window is skipped and the map loads
			// straight away.
			SystemModel.LoadingScreen.Load(new MapLoadingProfile("win"), true);
		}
		AppEvents.FireBattleCompletedEvent();
		AppEvents.FireSequenceEvent(BattleModel.NodeId, string.Format("battle-{0}", BattleModel.BattleId), false);
	}

	private void HandleWaveIncrement()
	{
		// CurrentWave has already been incremented. After the first wave it becomes 1, and the
		// loading profile gets wave 2.
		SystemModel.LoadingScreen.Load(new WaveLoadingProfile(BattleModel.CurrentWave + 1, false), true);
	}

	private void HandleBattleLost()
	{
		SystemModel.WindowManager.OpenWindow(WindowType.BATTLE_LOST);
	}

	private void AddEventListener(IEventListener eventListener, string eventName)
	{
		SystemModel.EventManager.AddListener(eventListener, eventName, EventListenerGroupEnums.BattleEngine);
	}
}
