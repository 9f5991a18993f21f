using System;
using System.Collections.Generic;
using DG.Tweening;
using PathFinding;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Event = Spine.Event;
using Random = UnityEngine.Random;
using AnimationState = Spine.AnimationState;

/// <summary>
/// Class designed for playing back queued animations
/// </summary>
public class CombatAnimationController : ICombatAnimationController
{
	private const float MOVE_SPEED = .2f;

	public bool isAnimating { get; private set; }

	private List<ICombatAnimationParams> _queuedAnimations = new List<ICombatAnimationParams>();
	private bool _currentlyAnimating = false;

	private BattleUIView _battleUIView;
	private BattleSFX _battleSfx;

	private int _activeAnimations;

	public CombatAnimationController(BattleUIView battleUIView, BattleSFX battleSfx)
	{
		_battleUIView = battleUIView;
		_battleSfx = battleSfx;
	}

	/// <summary>
	/// Pushes the queued animation params into the animation queue
	/// </summary>
	/// <param name="queuedAnimations"></param>
	public void QueueAnimations(List<ICombatAnimationParams> queuedAnimations)
	{
		this._queuedAnimations.AddRange(queuedAnimations);
	}

	/// <summary>
	/// Called after animations have been queued to start playback
	/// </summary>
	public void PlayAnimations(bool endMove = true)
	{
		if (endMove)
		{
			this._queuedAnimations.Add(new EndMoveAnimation());
		}

		isAnimating = true;
	}

	/// <summary>
	/// Update function for when we're animating
	/// </summary>
	public void Update()
	{
		if (_currentlyAnimating)
		{
			return;
		}

		if (this._queuedAnimations.Count > 0)
		{
			ICombatAnimationParams nextAnim = this._queuedAnimations[0];
			this._queuedAnimations.RemoveAt(0);
			_activeAnimations = 0;
			PlayNextAnimation(nextAnim);
		}
		else
		{
			isAnimating = false;
		}
	}

	/// <summary>
	/// Takes the next animation to be played and calls the appropriate function based on type
	/// </summary>
	/// <param name="animParams"></param>
	private void PlayNextAnimation(ICombatAnimationParams animParams)
	{
		_currentlyAnimating = true;

		switch (animParams.GetAnimationType())
		{
			case CombatAnimationEnum.SPINE_ANIMATION:
				_activeAnimations++;
				AnimateSpine(animParams as SpineAnimationParams);
				break;
			case CombatAnimationEnum.DEATH_ANIMATION:
				_activeAnimations++;
				AnimateDeath(animParams as DeathAnimationParams);
				break;
			case CombatAnimationEnum.MOVE_ANIMATION:
				_activeAnimations++;
				AnimateMove(animParams as MoveAnimationParams);
				break;
			case CombatAnimationEnum.MUSIC_ANIMATION:
				TransitionMusic(animParams as MusicAnimation);
				_currentlyAnimating = false;
				break;
			case CombatAnimationEnum.GROUP_ANIMATION:
				var groupedParams = animParams as GroupAnimationParameters;
				var animations = groupedParams.Animations;
				foreach (ICombatAnimationParams param in animations)
				{
					PlayNextAnimation(param);
				}
				break;
			case CombatAnimationEnum.TEXT_ANIMATION:
				_battleUIView.AnimateDamageText(animParams as TextAnimationParams, delegate() { });
				_currentlyAnimating = false;
				break;
			case CombatAnimationEnum.END_MOVE:
				_currentlyAnimating = false;
				OnAnimationsCompleted();
				break;
		}

	}

	/// <summary>
	/// Plays back the spine animation defined in its params
	/// </summary>
	/// <param name="spineParams"></param>
	private void AnimateSpine(SpineAnimationParams spineParams)
	{
		var warriorToAnimate = spineParams.WarriorToAnimate;
		spineParams.SkeletonAnimation.state.SetAnimation(0, spineParams.AnimationName, spineParams.Loop);
		if (!spineParams.Loop)
		{
			spineParams.SkeletonAnimation.state.AddAnimation(0, warriorToAnimate.GetMappedAnimation("idle"), true, 0);
            spineParams.SkeletonAnimation.state.End = UnblockAnimations;
		}
		else
		{
			OnAnimationCompleted();
		}
		spineParams.SkeletonAnimation.state.Event = delegate (AnimationState state, int trackIndex, Event spineEvent)
		{
            HandleSpineAnimationEvents(spineParams, state, spineEvent);
		};
	}

	private void UnblockAnimations(AnimationState state, int trackIndex)
	{
		OnAnimationCompleted();
		state.End = null;
	}

	/// <summary>
	/// Checks the name of the event and plays the correct custom resolution for that event
	/// </summary>
	/// <param name="spineAnimationParams"></param>
	/// <param name="state"></param>
	/// <param name="spineEvent"></param>
	private void HandleSpineAnimationEvents(SpineAnimationParams spineAnimationParams, AnimationState state, Event spineEvent)
	{
		var eventEnum = (SpineAnimationEvents)Enum.Parse(typeof(SpineAnimationEvents), spineEvent.Data.Name);
		switch (eventEnum)
		{
			case SpineAnimationEvents.TextAnimation:
				var textParams = spineAnimationParams.TextAnimationParameters;
				foreach (TextAnimationParams textAnimParams in textParams)
				{
					if (textAnimParams.Target is BreakableTileView)
					{
						((BreakableTileView)textAnimParams.Target).AnimateDestroy();

                        SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetFrontEndSfxFromName(GenericSoundEffectEnum.BREAKABLE.ToString()));
					}
					else
					{
						_battleUIView.AnimateDamageText(textAnimParams, delegate () { });
					}
				}
				break;
			case SpineAnimationEvents.Sfx:        // Parses a sound effect to play, Sfx must be the name of a sound effect. for example: Sfx: bear_attack
                if(string.IsNullOrEmpty(spineEvent.String))
				{
					throw new MissingReferenceException(string.Format("The spine animation {0} has an Sfx event with no value",state));
                }
				var fileNames = spineEvent.String.Split(',');

                foreach(string name in fileNames)
				{
					if(name.Contains("(player)"))
					{
                        SpineSoundEffectEnum enumValue = (SpineSoundEffectEnum)Enum.Parse(typeof(SpineSoundEffectEnum), name.Substring(9).ToUpper());
						spineAnimationParams.WarriorToAnimate.GetComponentInChildren<WarriorSFX>().TriggerSoundEffect(enumValue);
					}
                    else
					{
						SystemModel.AudioManager.PlaySoundEffect(_battleSfx.GetSpineSfxFromName(name));
					}
				}
				break;
			case SpineAnimationEvents.SpineAnimation:		// Plays a spine animation defined in the value i.e. SpineAnimation : attack,current		Value is AnimationName + target(either "current" or not)
                if(string.IsNullOrEmpty(spineEvent.String))
				{
					throw new MissingReferenceException(string.Format("The  spine animation {0} has a SpineAnimation event with no value", state));
				}
				string[] parts = spineEvent.String.Split(',');
				string animName = parts[0];
				var skeletonToAnimate = parts[1] == "current" ? spineAnimationParams.WarriorToAnimate : spineAnimationParams.AnimatingWarriorsTarget;
				var newSpineParams = new SpineAnimationParams(skeletonToAnimate, animName);
				_queuedAnimations.Insert(0, newSpineParams);		// Add to front of queue
				break;
			default:
				throw new KeyNotFoundException(string.Format("A Spine event was received called '{0}' which is not supported!", spineEvent.Data.Name));
		}
	}

	/// <summary>
	/// Displays the event for the death animation and fills a bar / or does other resolutions
	/// </summary>
	/// <param name="deathParams"></param>
	private void AnimateDeath(DeathAnimationParams deathParams)
	{
		var skeletonAnimation = deathParams.WarriorView.SkeletonAnimation;
		skeletonAnimation.state.SetAnimation(0, deathParams.AnimationType, false);
		skeletonAnimation.state.Event = delegate (AnimationState state, int trackIndex, Event spineEvent)
		{
			HandleSpineAnimationEvents(deathParams, state, spineEvent);
		};
		skeletonAnimation.state.End = delegate (AnimationState state, int trackIndex)
		{
			state.End = null;
			OnDeathAnimationComplete(deathParams);
		};
	}

	private void OnDeathAnimationComplete(DeathAnimationParams deathParams)
	{
		_battleUIView.RemoveStatusBar(deathParams.WarriorView);
		SystemModel.EventManager.TriggerEvent(new BattleLoggerEvent(string.Format("{0} died at grid pos {1} x {2}" ,deathParams.WarriorView.name ,deathParams.WarriorView.CurrentGridPos.x ,deathParams.WarriorView.CurrentGridPos.y )));

		deathParams.WarriorView.gameObject.SetActive(false);

		var deathSeq = DOTween.Sequence();

		// Should the killed enemy drop an item, perform this animation first
		string droppedItem = CalculateDroppedItem(deathParams.WarriorView);
		if (droppedItem != string.Empty)
		{
			deathSeq.OnComplete(() =>
			{
				Vector3 spawnLocation = deathParams.WarriorView.gameObject.transform.position;
				spawnLocation.y += GameModel.TileSize / 2f;
				bool broadcastingDrop = _battleUIView.GenerateBuff(spawnLocation, delegate () { OnAnimationCompleted(); }, droppedItem);
				if (!broadcastingDrop)
				{
					OnAnimationCompleted();
				}
			});
		}
		else
		{
			deathSeq.OnComplete(() => {
				OnAnimationCompleted();
			});
		}

		deathSeq.Play();

		SystemModel.EventManager.TriggerEvent(new UpdateBattleStatusEvent());
	}

	/// <summary>
	/// Used to play back the animation to move a warrior to a new location
	/// </summary>
	/// <param name="moveParams"></param>
	private void AnimateMove(MoveAnimationParams moveParams)
	{
		var warriorToMove = moveParams.GetTarget() as WarriorView;
		var path = moveParams.Path;

		Vector3 movePosNextTile = new Vector3(GameModel.TileSize * path[0].PosX, -(GameModel.TileSize * path[0].PosY), 0);

		warriorToMove.transform.DOLocalMove(movePosNextTile, MOVE_SPEED).OnComplete(() =>
		{
			path.RemoveAt(0);
			if (path.Count > 0)
			{
				AnimateMove(moveParams);
			}
			else
			{
				SystemModel.EventManager.TriggerEvent(new TutorialProgressEvent(TutorialProgressType.WARRIOR_MOVED, warriorToMove.Stats.WarriorName));
				OnAnimationCompleted();
			}
		});
	}

	private void OnAnimationCompleted()
	{
		if (--_activeAnimations == 0)
		{
			_currentlyAnimating = false;
		}
	}

	private void OnAnimationsCompleted()
	{
		CameraUtils.ResetToDefaultPosition(() =>
		{
			SystemModel.EventManager.TriggerEvent(new CombatEvent(CombatEventEnum.END_MOVE));
		});
	}

	/// <summary>
	/// Figures out what buff should be dropped by an enemy
	/// </summary>
	/// <param name="warriorView"></param>
	/// <returns></returns>
	private string CalculateDroppedItem(WarriorView warriorView)
	{
		string buffToSpawn = string.Empty;
		if (CanDropBuff())
		{
			if (warriorView.TileType == TileTypeEnum.Enemy)
			{
				// Enemy buff calculation
				float totalDropChance = 0;
				float randomValue = UnityEngine.Random.value;
				foreach (EnemyBattleData enemyData in BattleModel.EnemyTypes)
				{
					if (enemyData.enemyName == warriorView.Stats.WarriorName)
					{
						var enemyItems = enemyData.itemDropData;
						foreach (BattleItemDropData dropData in enemyItems)
						{
							totalDropChance = totalDropChance + dropData.dropChance;
							if (totalDropChance >= randomValue)
							{
								buffToSpawn = dropData.dropName;
								break;
							}
						}
					}
				}
			}
			else
			{
				// Get warrior's item drop data for buff
				WarriorModel warriorItemData = GameModel.GetWarrior(warriorView.Stats.WarriorName);
				buffToSpawn = warriorItemData.BuffDrop;
			}
		}
		return buffToSpawn;
	}

	private void TransitionMusic(MusicAnimation musicAnimation)
	{
		if (!SystemModel.AudioManager.CurrentSnapshot.Name.ToString().ToUpper().Contains(musicAnimation.PresetPrefix))
		{
			MusicPreset preset = (MusicPreset)Enum.Parse(typeof(MusicPreset), musicAnimation.PresetName);
			SystemModel.AudioManager.TransitionSnapshot(preset);
		}
	}

	/// <summary>
	/// Determines if a buff can be dropped at this time
	/// </summary>
	/// <returns></returns>
	private bool CanDropBuff()
	{
		bool playersAlive = false;
		bool enemiesAlive = false;
		bool lastBoss = BattleModel.CurrentWave == BattleModel.TotalWaves - 1;

		foreach (WarriorView player in BattleModel.Players)
		{
			if (player.Stats.Health > 0)
				playersAlive = true;
		}

		foreach (WarriorView enemy in BattleModel.Enemies)
		{
			if (enemy.Stats.Health > 0)
				enemiesAlive = true;
		}

		return playersAlive && !(!enemiesAlive && lastBoss);
	}
}
