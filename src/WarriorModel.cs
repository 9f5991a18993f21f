/*
 * Record of one configured warrior: its name, class data, buff drop and level cap, each set only
 * by the constructor.
 */
using WarriorConfig;

public class WarriorModel
{
	public WarriorModel(string warriorName, WarriorClassData classAttributes, string buffDrop, int levelCap)
	{
		WarriorName = warriorName;
		ClassAttributes = classAttributes;
		BuffDrop = buffDrop;
		LevelCap = levelCap;
	}

	public string WarriorName { get; private set; }
	public WarriorClassData ClassAttributes { get; private set; }
	public string BuffDrop { get; private set; }
	public int LevelCap { get; private set; }
}
