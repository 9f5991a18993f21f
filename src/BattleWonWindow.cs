using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the battle's gold, then each party member's experience, saves the party and goes back
/// to the map.
/// </summary>
public class BattleWonWindow : UIWindow
{
	[SerializeField] private GoldGroup goldGroup;
	[SerializeField] private WarriorCard warriorCardPrefab;
	[SerializeField] private Transform cardContainer;

	private readonly List<WarriorCard> _cards = new List<WarriorCard>();

	protected override void Awake()
	{
		base.Awake();
		WindowName = WindowType.BATTLE_WON.ToString();
		// Before GoldGroup wakes, which shows the gold held before the battle.
		GameModel.CurrencyModel.IncrementGold(BattleModel.GoldEarned, "battle");
		foreach (PartyMember member in GameModel.PartyModel.ActivePartyMembers)
		{
			WarriorCard card = Instantiate(warriorCardPrefab);
			card.transform.SetParent(cardContainer, false);
			card.Setup(member);
			_cards.Add(card);
		}
	}

	public override void OnShowComplete()
	{
		base.OnShowComplete();
		goldGroup.InitialiseGoldAnimation(() => AnimateCard(0));
	}

	public override void OnHideComplete()
	{
		base.OnHideComplete();
		SystemModel.LoadingScreen.Load(new MapLoadingProfile("win"), true);
	}

	private void AnimateCard(int index)
	{
		if (index < _cards.Count)
		{
			_cards[index].InitialiseExperienceAnimation(() => AnimateCard(index + 1));
			return;
		}
		GameModel.PartyModel.PersistPartyStatuses();
		WindowManager.CloseCurrentWindow();
	}
}
