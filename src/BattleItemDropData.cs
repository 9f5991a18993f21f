/// <summary>
/// One possible enemy drop: its name and chance, from the manifest.
/// </summary>
public class BattleItemDropData
{
	public string dropName;
	public float dropChance;
}
