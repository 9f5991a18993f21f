/*
 * A battle node on the map. It is completed once its id is in GameModel.CompletedMapNodes, open
 * when the node it follows is completed (or it follows none, or a cheat unlocked it), and locked
 * otherwise. Its child named after the state is the one shown. Taps go to the map.
 */
using UnityEngine;

public class MapNode : MonoBehaviour
{
    public const string COMPLETED = "Completed";
    public const string OPEN = "Open";
    public const string LOCKED = "Locked";

    [SerializeField] private string nodeId;
    [SerializeField] private string battleId;
    [SerializeField] private string previousNodeId;
    [SerializeField] private MetaMap metaMap;

    private bool _unlocked;

    public string NodeId { get { return nodeId; } }
    public string BattleId { get { return battleId; } }
    public string State { get; private set; }

    public void Setup()
    {
        if (GameModel.CompletedMapNodes.Contains(nodeId))
        {
            State = COMPLETED;
        }
        else
        {
            State = _unlocked || string.IsNullOrEmpty(previousNodeId) || GameModel.CompletedMapNodes.Contains(previousNodeId) ? OPEN : LOCKED;
        }

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == State);
        }
    }

    public void Unlock()
    {
        _unlocked = true;
        Setup();
    }

    private void OnMouseDown()
    {
        metaMap.OnNodeTapped(this);
    }
}
