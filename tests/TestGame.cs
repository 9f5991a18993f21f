// Test helper: a fresh game world for each test (statics restored to their first values, engine
// reset, an empty save folder), booted through the player's own scenes, with the console captured.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    static List<(FieldInfo field, object value, object[] items)> _statics;
    static readonly string Root = FindRoot();
    static StringWriter _log = new StringWriter();

    /// <summary>Everything written to the console since the last reset (or ClearLog).</summary>
    public static string Log => _log.ToString();
    public static void ClearLog() => _log.GetStringBuilder().Clear();
    public static string SaveDir { get; private set; }

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Program.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>A fresh world. keepSave reuses the current save folder, as a second start would.</summary>
    public static void Reset(bool keepSave = false)
    {
        Directory.SetCurrentDirectory(Root);
        if (!keepSave || SaveDir == null) SaveDir = Directory.CreateTempSubdirectory("save").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        if (_statics == null) Snapshot(); else Restore();
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        _log = new StringWriter();
        Console.SetOut(_log);
    }

    /// <summary>Resets, starts the player's Bootstrap scene and runs frames until the map is up.</summary>
    public static void Boot(bool keepSave = false)
    {
        Reset(keepSave);
        Program.Start();
        Until(() => Application.loadedLevelName == "MetaMap" && GameObject.Find("MetaMap") != null, 2000);
        Frames(60);
    }

    public static void Frames(int n) { while (n-- > 0) Engine.Frame(); }

    /// <summary>Runs frames until the condition holds, clicking through any conversation line on the
    /// way when talk is set; fails the test after max frames.</summary>
    public static void Until(Func<bool> condition, int max = 3000, bool talk = false)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < max, "timed out; log tail:\n" + string.Join("\n", Log.Split('\n').TakeLast(25)));
            if (talk && i % 10 == 0) Engine.Click(Find("ConversationView"));
            Engine.Frame();
        }
    }

    /// <summary>Runs frames paced in real time until the condition holds or 30 seconds pass, for work
    /// that waits on the network.</summary>
    public static void UntilReal(Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < 30) { Engine.Frame(); System.Threading.Thread.Sleep(10); }
    }

    /// <summary>Starts a battle as the map's Go does and plays on (through conversations) to the player's turn.</summary>
    public static void StartBattle(string battleId, string nodeId)
    {
        int from = Log.Length;
        SystemModel.EventManager.TriggerEvent(new StartBattleEvent(battleId, nodeId, "new", true));
        Until(() => Log.IndexOf("[scene] Battle loaded", from) >= 0, 3000, true);
        PlayerTurn();
    }

    public static void PlayerTurn() =>
        Until(() => Application.loadedLevelName == "Battle" && BattleModel.PlayerMovesRemaining > 0 && !GameModel.IsPaused, 6000, true);

    /// <summary>After a wave change PlayerMovesRemaining still holds the old wave's moves, so this waits
    /// for the old engine to go and the new wave's End Turn button to come alive.</summary>
    public static void NextTurn(GameObject oldEngine) =>
        Until(() => oldEngine == null && Find("EndTurnButton")?.GetComponent<UnityEngine.UI.Button>().interactable == true, 6000, true);

    public static void SkipWave()
    {
        var engine = Find("BattleEngine");
        Run("console SkipWave");
        NextTurn(engine);
    }

    /// <summary>The world point at the middle of grid tile (x, y), where a tap reaches what stands there.</summary>
    public static Vector3 Tile(int x, int y) =>
        GameObject.Find("GridView").transform.Find("Board").position + GridView.TilePosition(new GridPos { x = x, y = y }) + new Vector3(0, GameModel.TileSize / 2);

    /// <summary>A warrior on the battle board by its object name, e.g. "Knight" or "Goblin1".</summary>
    public static WarriorView Warrior(string name) => Find("GridView/Board/" + name).GetComponent<WarriorView>();

    public static GameObject Tap(int x, int y)
    {
        var hit = Engine.MouseDown(Tile(x, y));
        Engine.MouseUp(Tile(x, y));
        return hit;
    }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Run(c);
    }

    public static GameObject Find(string nameOrPath) => Program.Find(nameOrPath);
    public static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    static IEnumerable<FieldInfo> StaticFields() =>
        new[] { typeof(GameModel).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral);

    // Static constructors cannot run twice, so their results are recorded once and put back later.
    static void Snapshot()
    {
        foreach (var t in new[] { typeof(GameModel).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
        _statics = StaticFields().Select(f =>
        {
            var v = f.GetValue(null);
            object[] items = v is IDictionary d ? Entries(d).ToArray()
                : v is IList l && !(v is Array) ? l.Cast<object>().ToArray() : null;
            return (f, v, items);
        }).ToList();
    }

    static IEnumerable<object> Entries(IDictionary d)
    {
        for (var e = d.GetEnumerator(); e.MoveNext();) yield return e.Entry;
    }

    static void Restore()
    {
        foreach (var (field, value, items) in _statics)
        {
            if (value is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in items) d[e.Key] = e.Value; }
            else if (value is IList l && items != null) { l.Clear(); foreach (var i in items) l.Add(i); }
            else if (value != null && value.GetType().GetMethod("Clear", Type.EmptyTypes) is MethodInfo clear && !(value is Array)) clear.Invoke(value, null);
            // A game object made by a static constructor (e.g. `new BattleResources()`) is made afresh.
            var fresh = value != null && value.GetType().Assembly == typeof(GameModel).Assembly && items == null
                && value.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(value.GetType()) : value;
            if (!field.IsInitOnly) field.SetValue(null, fresh);
        }
    }
}
