/// <summary>
/// Holds the backend and asset bundle base URLs, fixed at construction.
/// </summary>
public class ServicesModel
{
    public readonly string BackendUrl;
    public readonly string AssetBundlesUrl;

    public ServicesModel(string backendUrl, string assetBundlesUrl)
    {
        BackendUrl = backendUrl;
        AssetBundlesUrl = assetBundlesUrl;
    }
}
