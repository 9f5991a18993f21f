/// <summary>
/// Display styles for floating combat text, from regular hits to blocks, counters and poison.
/// </summary>
public enum TextAnimType
{
	Regular,
	Special,
	Critical,
	Blocked,
	Restored,
	Counter,
	Poison
}
