/*
 * Reads the backend and asset bundle URLs from a JSON text, registers them with GameModel as a
 * services model and logs both.
 */
using SimpleJSON;

public class ServicesParser
{
    // {"backendUrl":"...","assetBundlesUrl":"..."}
    public void ParseServicesData(string json)
    {
        JSONNode node = JSON.Parse(json);
        GameModel.AddServicesModel(new ServicesModel(node["backendUrl"].Value, node["assetBundlesUrl"].Value));
        UnityEngine.Debug.Log("services: backend " + node["backendUrl"].Value + ", bundles " + node["assetBundlesUrl"].Value);
    }
}
