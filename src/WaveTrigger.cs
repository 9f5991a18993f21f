/// <summary>
/// Names a battle by id and one of its waves by number.
/// </summary>
public class WaveTrigger
{
    public string battleId;
    public int wave;
}
