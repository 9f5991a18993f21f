/// <summary>
/// The four sides of the battle grid's border.
/// </summary>
public enum BattleEnvironmentBorderType
{
	Top,
	Left,
	Right,
	Bottom
}
