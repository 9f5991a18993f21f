/*
 * Lists the unlocked party members, each on a card with level and experience and a button that
 * puts the member into or takes it out of the active party (one to three members).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyStatusWindow : UIWindow
{
    /// <summary>
    /// Upper bound on active members, checked in ToggleMember, which also keeps at least one member
    /// active.
    /// </summary>
    private const int MAX_ACTIVE = 3;

    [SerializeField] private Text titleText;
    [SerializeField] private GameObject memberRow;
    [SerializeField] private Button closeButton;

    /// <summary>
    /// One row per unlocked member, filled once in Awake and walked by Refresh to redraw stats and
    /// button labels.
    /// </summary>
    private readonly Dictionary<PartyMember, GameObject> _rows = new Dictionary<PartyMember, GameObject>();

    protected override void Awake()
    {
        base.Awake();
        WindowName = WindowType.PARTY_STATUS.ToString();
        titleText.text = LocalizationManager.GetText("ui-party-title");
        closeButton.GetComponentInChildren<Text>().text = LocalizationManager.GetText("ui-close");
        closeButton.onClick.AddListener(() => WindowManager.CloseCurrentWindow());

        // The template row stays hidden; each member gets a copy parented beside it, so the copies
        // sit next to the template in the layout.
        memberRow.SetActive(false);
        foreach (PartyMember member in GameModel.PartyModel.UnlockedPartyMembers)
        {
            GameObject row = Instantiate(memberRow);
            row.name = member.name;
            row.transform.SetParent(memberRow.transform.parent, false);
            row.SetActive(true);
            row.GetComponent<WarriorCard>().Setup(member);
            PartyMember rowMember = member;
            // The click handler captures this row's member, so each button toggles only its own
            // member.
            row.GetComponentInChildren<Button>().onClick.AddListener(() => ToggleMember(rowMember));
            // A member listed twice among the unlocked members would make Add throw on the
            // duplicate key.
            _rows.Add(member, row);
        }
        // Sets the first labels, since the new rows only have WarriorCard setup applied.
        Refresh();
    }

    /// <summary>
    /// Clicking an active member removes it unless it is the last one; clicking a reserve member
    /// adds it only while fewer than three are active; otherwise nothing changes, but labels are
    /// redrawn either way. Example: with two active, a reserve click makes three, and a fourth
    /// click on a reserve member is refused.
    /// </summary>
    private void ToggleMember(PartyMember member)
    {
        PartyModel party = GameModel.PartyModel;
        if (party.ActivePartyMembers.Contains(member))
        {
            if (party.ActivePartyMembers.Count > 1)
            {
                party.RemovePartyMember(member.name);
            }
        }
        else if (party.ActivePartyMembers.Count < MAX_ACTIVE)
        {
            party.AddPartyMember(member.name);
        }
        Refresh();
    }

    private void Refresh()
    {
        foreach (var row in _rows)
        {
            bool active = GameModel.PartyModel.ActivePartyMembers.Contains(row.Key);
            // The stats text is found by the child name "Stats"; the localized format receives
            // level first, then experience.
            row.Value.transform.Find("Stats").GetComponent<Text>().text = string.Format(LocalizationManager.GetText("ui-party-stats"), row.Key.currentLevel, row.Key.experience);
            // The label shows membership after any toggle, because Refresh runs last in
            // ToggleMember.
            row.Value.GetComponentInChildren<Button>().GetComponentInChildren<Text>().text = LocalizationManager.GetText(active ? "ui-party-active" : "ui-party-reserve");
        }
    }
}
