/*
 * Holds an area's map nodes so the map can refresh each node's state, or unlock all of them, in
 * array order.
 */
using UnityEngine;

public class MapArea : MonoBehaviour
{
    [SerializeField] private MapNode[] mapNodes;

    public void SetupNodes()
    {
        foreach (MapNode node in mapNodes)
        {
            node.Setup();
        }
    }

    public void UnlockAllNodes()
    {
        foreach (MapNode node in mapNodes)
        {
            node.Unlock();
        }
    }
}
