/*
 * All state is static and lives for the whole process: StartBattle resets ids, wave, party stats
 * and buffs, BattleParser then fills Waves, and Columns, Rows and GetCurrentWaveData read the wave
 * at CurrentWave. CreatePlayerStats builds stats from the active party and ResetWarriors restores
 * them.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The state of the battle being played: the parsed manifest, the current wave, the party's stats
/// (kept across waves) and the views of the wave on the grid.
/// </summary>
public static class BattleModel
{
	/// <summary>
	/// Resources, highlights and buffs start non-null; the other lists stay null until assigned.
	/// </summary>
	static BattleModel()
	{
		BattleResources = new BattleResources();
		Highlights = new List<HighlightTileView>();
		BattleBuffs = new BattleBuffs();
	}

	public static GridController GridController { get; set; }
	public static BattleResources BattleResources { get; set; }
	public static IBattleEnvironmentView BattleEnvironmentView { get; set; }

	public static string BattleId { get; set; }
	public static string NodeId { get; set; }
	public static string BattleEnvironment { get; set; }
	public static List<WaveData> Waves { get; set; }
	public static int CurrentWave { get; private set; }
	public static int TotalWaves { get { return Waves.Count; } }
	public static int GoldEarned { get; set; }
	/// <summary>
	/// A battle granting 0 gold counts as having no rewards.
	/// </summary>
	public static bool HasRewards { get { return GoldEarned > 0; } }
	public static int GoldToRevive { get; set; }

	public static List<WarriorStats> PlayerStats { get; private set; }
	public static List<WarriorStats> PartyStatsList { get; set; }
	public static BattleBuffs BattleBuffs { get; set; }

	public static List<WarriorView> Players { get; set; }
	public static List<WarriorView> Enemies { get; set; }
	public static List<HighlightTileView> Highlights { get; private set; }
	public static int PlayerMovesRemaining { get; set; }
	public static WarriorView CurrentSelectedWarrior { get; set; }

	public static int Columns { get { return GetCurrentWaveData().columns; } }
	public static int Rows { get { return GetCurrentWaveData().rows; } }

	/// <summary>
	/// Every enemy kind of the battle, once each (all waves load their warriors up front).
	/// </summary>
	public static IEnumerable<EnemyBattleData> EnemyTypes
	{
		// Enemies are grouped by name and the first occurrence kept, so a later wave's level or
		// drops for the same name are not reflected.
		get { return Waves.SelectMany(wave => wave.enemies).GroupBy(enemy => enemy.enemyName).Select(group => group.First()); }
	}

	public static void StartBattle(string battleId, string nodeId)
	{
		BattleId = battleId;
		NodeId = nodeId;
		CurrentWave = 0;
		// A fresh BattleBuffs replaces the old one so no buffs carry over from a previous battle.
		PartyStatsList = null;
		BattleBuffs = new BattleBuffs();
	}

	public static WaveData GetCurrentWaveData()
	{
		// Throws once CurrentWave passes the last wave, e.g. index 3 with three waves.
		return Waves[CurrentWave];
	}

	public static void IncrementWave()
	{
		CurrentWave++;
	}

	public static void CreatePlayerStats()
	{
		PlayerStats = GameModel.PartyModel.ActivePartyMembers.Select(member => new WarriorStats(GameModel.GetWarrior(member.name), member.currentLevel, member.experience)).ToList();
	}

	public static void ResetWarriors()
	{
		foreach (WarriorStats stats in PlayerStats)
		{
			stats.Restore();
		}
	}
}
