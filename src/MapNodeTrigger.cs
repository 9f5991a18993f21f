/// <summary>
/// Plain data with one public string field, node.
/// </summary>
public class MapNodeTrigger
{
    public string node;
}
