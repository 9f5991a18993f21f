/*
 * Tracks the warriors the player has unlocked and up to three active party members, restoring both
 * from persistence on construction. Names come from two comma-separated persisted lists, and
 * levels and experience come from a JSON value keyed by name. Active entries are the same
 * PartyMember objects as in the unlocked list. Adding an unknown warrior unlocks it at the average
 * level of the active party.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A mutable record; the same instance is shared by both lists, so level changes show in both.
/// </summary>
public class PartyMember
{
    public string name;
    public int currentLevel;
    public int experience;
}

public class PartyModel
{
    public List<PartyMember> ActivePartyMembers { get; private set; }

    public List<PartyMember> UnlockedPartyMembers { get; private set; }

    public PartyModel()
    {
        

        UnlockedPartyMembers = new List<PartyMember>();
        ActivePartyMembers = new List<PartyMember>();

        // An empty stored string splits into one empty name, which the loop below then adds as a
        // member.
        string[] unlockedPartyMembers = PersistanceSystem.GetValueFor("Unlocked_Party_Members").Split(',');
        string[] activePartyMembers = PersistanceSystem.GetValueFor("Active_Party_Members").Split(',');

        string warriorLevels = PersistanceSystem.GetValueFor("Warrior_Levels");
        JSONNode warriorLevelsNode = JSON.Parse(warriorLevels);
        foreach (string unlockedMember in unlockedPartyMembers)
        {
            // A member with no JSON entry starts at level 1 with 0 experience.
            JSONNode warriorNode = GetPersistedWarriorData(warriorLevelsNode["warriors"].AsArray, unlockedMember);
            if (warriorNode == null)
            {
                // Loading passes false for persist so the constructor does not write back what it
                // just read.
                AddUnlockedWarrior(unlockedMember, 1, 0,false);
            }
            else
            {
                AddUnlockedWarrior(unlockedMember, warriorNode.AsObject["level"].AsInt, warriorNode.AsObject["experience"].AsInt,false);
            }
        }

        foreach (string activeMember in activePartyMembers)
        {
            // Names already unlocked just join the active list, up to three; an active name
            // missing from the unlocked list is unlocked as a new warrior.
            AddPartyMember(activeMember,false);
        }
    }

    public void AddPartyMember(string warriorName, bool persist = true)
    {
        bool isNewPartyMember = true;
        foreach (PartyMember unlockedMembers in UnlockedPartyMembers)
        {
            if (unlockedMembers.name == warriorName)
            {
                isNewPartyMember = false;
                // This keeps the party at three or fewer members and prevents the same member
                // being added twice.
                if (ActivePartyMembers.Count < 3 && !ActivePartyMembers.Contains(unlockedMembers))
                {
                    ActivePartyMembers.Add(unlockedMembers);
                }
            }
        }
        if (isNewPartyMember)
        {
            // The starting level is calculated before the new member is added, so it averages only
            // the existing active members.
            int level = CalculateStartingLevel();
            PartyMember partyMember = AddUnlockedWarrior(warriorName, level, CalculateStartingExperience(level),false);
            // If the party is full, the warrior is still unlocked but not made active.
            if (ActivePartyMembers.Count < 3)
            {
                ActivePartyMembers.Add(partyMember);
            }
        }
        if (persist)
        {
            PersistPartyMembers();
            PersistPartyStatuses();
        }
    }

    public void RemovePartyMember(string warriorName, bool persist = true)
    {
        // Only the first match is removed, and the break is needed because continuing a foreach
        // after Remove would throw.
        foreach (PartyMember partyMember in ActivePartyMembers)
        {
            if (partyMember.name == warriorName)
            {
                ActivePartyMembers.Remove(partyMember);
                // Only the name lists are persisted here, not levels or experience.
                if (persist)
                {
                    PersistPartyMembers();
                }
                break;
            }
        }
    }

    public void SetParty(string warrior1, string warrior2 = "", string warrior3 = "")
    {
        // This replaces the active list; passing an empty string for a slot leaves that slot out,
        // and persistence happens once at the end.
        ActivePartyMembers = new List<PartyMember>();

        AddPartyMember(warrior1,false);
        if (warrior2 != string.Empty)
        {
            AddPartyMember(warrior2, false);
        }
        if (warrior3 != string.Empty)
        {
            AddPartyMember(warrior3, false);
        }

        PersistPartyMembers();
        PersistPartyStatuses();
    }



    public void PersistPartyStatuses() 
    {
        List<string> partyData = new List<string>();
        foreach (PartyMember unlockedMembers in UnlockedPartyMembers)
        {
            // Level and experience are written as JSON strings, for example
            // {"name":"a","level":"2","experience":"40"}, and the constructor reads them back with
            // AsInt.
            partyData.Add("{" + string.Format("\"name\":\"{0}\",\"level\":\"{1}\",\"experience\":\"{2}\"", unlockedMembers.name, unlockedMembers.currentLevel, unlockedMembers.experience) + "}");
        }

        // The result has the form {"warriors":[...]}, which is the shape the constructor parses.
        PersistanceSystem.PersistData("Warrior_Levels", "{\"warriors\":[" + string.Join(",", partyData.ToArray()) + "]}");
    }

    private PartyMember AddUnlockedWarrior(string warriorName, int warriorLevel, int experience, bool persist = true)
    {

        PartyMember partyMember = new PartyMember() { name = warriorName, currentLevel = warriorLevel, experience = experience };
        UnlockedPartyMembers.Add(partyMember);

        if (persist) { PersistPartyMembers(); }
        return partyMember;

        
    }

    private void PersistPartyMembers()
    {
        List<string> partyMembers = new List<string>();
        foreach (PartyMember unlockedMembers in UnlockedPartyMembers)
        {
            partyMembers.Add(unlockedMembers.name);
        }

        // The unlocked names and the active names are stored under separate keys as
        // comma-separated values.
        PersistanceSystem.PersistData("Unlocked_Party_Members", partyMembers.ToArray(), ",");

        partyMembers = new List<string>();
        foreach (PartyMember activeMember in ActivePartyMembers)
        {
            partyMembers.Add(activeMember.name);
        }

        PersistanceSystem.PersistData("Active_Party_Members", partyMembers.ToArray(), ",");
    }

    private JSONClass GetPersistedWarriorData(JSONArray warriorArray, string warriorToFind)
    {
        // Returns the first entry whose name matches, or null when none does.
        foreach (JSONClass warrior in warriorArray)
        {
            if (warrior["name"].Value == warriorToFind)
            {
                return warrior;
            }
        }

        return null;
    }

    private int CalculateStartingLevel()
    {
        if (ActivePartyMembers.Count == 0)
        {
            return 1;
        }

        int totalLevels = 0;
        foreach (PartyMember member in ActivePartyMembers)
        {
            totalLevels += member.currentLevel;
        }

        // Integer division already floors. For example, levels 3, 4 and 6 give 13 / 3 = 4.
        return Mathf.FloorToInt(totalLevels/ActivePartyMembers.Count);
    }

    private int CalculateStartingExperience(int level)
    {
        // A new warrior starts with 80% of its level's experience threshold, rounded; a threshold
        // of 125 gives 100.
        return Mathf.RoundToInt(BattleUtils.CalculateLevelExperienceThreshold(level)*0.8f);
    }
}
