/*
 * The map of battle nodes. Nodes take taps only while the map is Interactive (the title screen
 * turns it off until play is pressed) and no conversation pauses the game. A tap on an open node
 * shows the level detail pop up beside it; its Go starts that node's battle.
 */
using UnityEngine;

public class MetaMap : MonoBehaviour
{
    [SerializeField] private MapArea[] mapAreas;
    [SerializeField] private LevelDetailPopUp levelDetailPopUp;

    private bool _interactive = true;

    public bool Interactive
    {
        get { return _interactive; }
        set
        {
            _interactive = value;
            if (!value)
            {
                HideLevelDetail();
            }
        }
    }

    private void Start()
    {
        SetupNodes();
    }

    // Under the title screen the map is not interactive yet; the title sets the state itself.
    public void Init()
    {
        if (Interactive)
        {
            GameModel.UpdateGameState(GameState.META_MAP);
        }
        SetupNodes();
    }

    public void SetupNodes()
    {
        foreach (MapArea area in mapAreas)
        {
            area.SetupNodes();
        }
    }

    public void OnNodeTapped(MapNode node)
    {
        if (!Interactive || GameModel.IsPaused)
        {
            return;
        }

        if (node.State == MapNode.LOCKED)
        {
            HideLevelDetail();
            return;
        }

        levelDetailPopUp.gameObject.SetActive(true);
        levelDetailPopUp.Init(GameModel.LevelDetails[node.BattleId], node.NodeId, node.transform, OnGoPressed);
    }

    private void HideLevelDetail()
    {
        levelDetailPopUp.gameObject.SetActive(false);
    }

    private void OnGoPressed(string battleId, string mapNodeId)
    {
        Interactive = false;
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent(battleId, mapNodeId, "new", true));
    }
}
