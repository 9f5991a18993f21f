/// <summary>
/// Names three enemy handler kinds: Basic, Wolf and WolfBoss.
/// </summary>
public enum EnemyHandler
{
	Basic,
	Wolf,
	WolfBoss
}
