/// <summary>
/// Declares an empty public class with no members, fields or behaviour.
/// </summary>
public class AudioSnapshots
{
}
