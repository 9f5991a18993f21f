/// <summary>
/// The two facing directions a warrior can have, left and right.
/// </summary>
public enum WarriorDirection
{
	LEFT,
	RIGHT
}
