/*
 * An immutable record describing one battle level, with a ToString for logging its fields.
 */
using UnityEngine;

public class LevelDetailModel
{
    public readonly string battleId;
    public readonly string name;
    public readonly string environmentType;
    public readonly int waveCount;
    public readonly int recommendedLevel;

    public LevelDetailModel(string battleId, string name, string environmentType, int waveCount, int recommendedLevel)
    {
        this.battleId = battleId;
        this.name = name;
        this.environmentType = environmentType;
        this.waveCount = waveCount;
        this.recommendedLevel = recommendedLevel;
    }

    public override string ToString()
    {
        // For example, it produces "BattleID = b1, Name = Caves, Environment = cave, Waves = 3,
        // Level = 5".
        return string.Format("BattleID = {0}, Name = {1}, Environment = {2}, Waves = {3}, Level = {4}",
            new object[] { this.battleId, this.name, this.environmentType, this.waveCount, this.recommendedLevel });
    }
}
