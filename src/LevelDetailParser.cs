/*
 * Loads the LevelDetails text asset from Resources and stores one LevelDetailModel per level in
 * GameModel.LevelDetails, keyed by battleId. A repeated battleId overwrites the earlier entry, and
 * a missing asset makes the parse throw.
 */
using SimpleJSON;
using UnityEngine;

public static class LevelDetailParser
{
    // {"levels":[{"battleId":"0Tutorial","name":"...","environment":"Forest","waves":1,"recommendedLevel":1}]}
    public static void Parse()
    {
        TextAsset levelDetails = Resources.Load("LevelDetails") as TextAsset;
        foreach (JSONNode node in JSON.Parse(levelDetails.text)["levels"].AsArray)
        {
            GameModel.LevelDetails[node["battleId"].Value] = new LevelDetailModel(node["battleId"].Value, node["name"].Value,
                node["environment"].Value, node["waves"].AsInt, node["recommendedLevel"].AsInt);
        }
    }
}
