// Builds the battle in code: the Battle scene (camera, engine, views, grid, sound effects), the battle UI,
// tiles, environments, warriors with placeholder Spine exports, buffs and the battle windows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class BattleScenes
{
    static readonly string[] Warriors = { "Knight", "Archer", "Mage", "Goblin", "Wolf", "WolfBoss" };
    static readonly string[] Directions = { "up", "down", "left", "right" };
    static GameObject _battleUI, _floor, _wall, _trap, _breakable, _highlight;

    public static void Register()
    {
        var bomb = Engine.Prefab(null, BombBlast);
        foreach (var buff in Buffs(bomb)) Engine.Prefab("Prefabs/Buffs/" + buff.name, root => BuffPrefab(root, buff.label, buff.values));
        _floor = Engine.Prefab(null, root => Tile<FloorTileView>(root, "floor"));
        _wall = Engine.Prefab(null, root => Tile<WallTileView>(root, "wall"));
        _trap = Engine.Prefab(null, root => Tile<TrapTileView>(root, "trap"));
        _breakable = Engine.Prefab(null, BreakablePrefab);
        _highlight = Engine.Prefab(null, HighlightPrefab);
        foreach (var name in new[] { "Forest", "Cave" }) Engine.Prefab($"Prefabs/Environments/{name}/{name}", root => EnvironmentPrefab(root, name));
        foreach (var name in Warriors) Engine.Prefab("Prefabs/Warriors/" + name, root => WarriorPrefab(root, name));
        _battleUI = Engine.Prefab(null, BattleUIPrefab);
        Engine.Prefab("Windows/BattleWon", BattleWonPrefab);
        Engine.Prefab("Windows/BattleLost", BattleLostPrefab);
        Engine.Scenes["Battle"] = BattleScene;
    }

    static Sprite TileSprite(string name) => new Sprite(name, new Vector2(GameModel.TileSize, GameModel.TileSize), new Vector2(0.5f, 0f));
    static AnimationEvent At(float time, string function, string parameter = null) => new AnimationEvent { time = time, functionName = function, stringParameter = parameter };

    static void BattleScene()
    {
        var camera = Build.Obj("Main Camera", null, typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraUtils>().padding = 100;

        var view = Build.Obj("BattleView", null, typeof(BattleView)).GetComponent<BattleView>();
        Build.Set(view, "bordersContainer", Build.Obj("Borders", view.transform), "shadowsContainer", Build.Obj("Shadows", view.transform),
            "lightOverlayContainer", Build.Obj("LightOverlays", view.transform));

        var grid = Build.Obj("GridView", null, typeof(GridView)).GetComponent<GridView>();
        Build.Set(grid, "floorPrefab", _floor, "wallPrefab", _wall, "trapPrefab", _trap, "breakablePrefab", _breakable, "highlightPrefab", _highlight,
            "floorTiles", new[] { new FloorTile { sprite = TileSprite("grass") }, new FloorTile { sprite = TileSprite("stone") } },
            "wallTile", new WallTile { blocksLineOfSight = true, sprite = TileSprite("wall") },
            "trapTile", new TrapTile { inactiveSprite = TileSprite("trap_closed"), activeSprite = TileSprite("trap_sprung") },
            "breakableTile", new BreakableTile { sprite = TileSprite("crate"), leftSprite = TileSprite("crate_left"), leftSmallSprite = TileSprite("crate_left_small"),
                rightSprite = TileSprite("crate_right"), rightSmallSprite = TileSprite("crate_right_small"), topSprite = TileSprite("crate_top") });

        var sfx = Build.Obj("BattleSFX", null, typeof(BattleSFX));
        var generic = Build.Obj("GenericSoundEffect", sfx.transform);
        foreach (GenericSoundEffectEnum effect in Enum.GetValues(typeof(GenericSoundEffectEnum)))
            Build.Set(Build.Obj(effect.ToString(), generic.transform).AddComponent<GenericSoundEffect>(), "soundEffectEnum", effect, "output", SFXOutput.GENERIC,
                "sounds", new[] { new AudioClip("battle_" + effect.ToString().ToLower()) });
        var spine = SpineSounds(sfx.transform, "battle");
        Build.Set(sfx.GetComponent<BattleSFX>(), "frontEndSoundEffects", generic, "spineEndSoundEffects", spine);

        Build.Set(Build.Obj("BattleEngine", null, typeof(BattleEngine)).GetComponent<BattleEngine>(), "battleView", view, "gridView", grid,
            "battleUIView", _battleUI.GetComponent<BattleUIView>(), "battleSFX", sfx.GetComponent<BattleSFX>());
    }

    static GameObject SpineSounds(Transform parent, string owner)
    {
        var group = Build.Obj("SpineSoundEffect", parent);
        foreach (SpineSoundEffectEnum effect in Enum.GetValues(typeof(SpineSoundEffectEnum)))
            Build.Set(Build.Obj(effect.ToString(), group.transform).AddComponent<SpineSoundEffect>(), "soundEffectEnum", effect,
                "output", effect == SpineSoundEffectEnum.STEP ? SFXOutput.SPINE_FOOTSTEPS : SFXOutput.SPINE_VOX,
                "sounds", new[] { new AudioClip(owner + "_" + effect.ToString().ToLower()) });
        return group;
    }

    // ---- battle UI -----------------------------------------------------------------------------

    static void BattleUIPrefab(GameObject root)
    {
        var t = root.transform;
        var timerGroup = Build.Obj("TimerGroup", t);
        var timer = Build.Image("Timer", timerGroup.transform).gameObject.AddComponent<TimerView>();
        var buffGroup = Build.Obj("BuffGroup", t);
        var movePieces = Enumerable.Range(1, 3).Select(i => Build.Image("MovePiece" + i, t)).ToArray();
        var statusGroup = Engine.Prefab(null, group =>
        {
            var status = Build.Set(group.AddComponent<TurnStatusGroup>(), "turnText", Build.Text("TurnText", group.transform), "waveText", Build.Text("WaveText", group.transform));
            status.animator = group.AddComponent<Animator>();
            status.animator.AddClip(null, 1f, At(1f, "Animation_OnAnimationComplete"));
        });
        statusGroup.name = "TurnStatusGroup";
        var statusBar = Engine.Prefab(null, StatusBarPrefab);
        var buffs = Buffs(null).Select(b => Resources.Load("Prefabs/Buffs/" + b.name) as GameObject).ToArray();
        Build.Set(root.AddComponent<BattleUIView>(), "timerGroup", timerGroup, "buffGroup", buffGroup, "timerView", timer,
            "battleStatText", Build.Text("BattleStatText", t), "turnStatusGroup", statusGroup, "endTurnButton", Build.Button("EndTurnButton", t, "End Turn"),
            "movePieces", movePieces, "buffPrefabs", buffs, "buffTooltipText", Build.Text("BuffTooltip", t), "statusBarPrefab", statusBar,
            "animator", root.AddComponent<Animator>(), "specialAttackCameraShakeSettings", new CameraShakeSettings(),
            "criticalAttackCameraShakeSettings", new CameraShakeSettings { strength = 6 });
        root.name = "BattleUIView";
    }

    static void StatusBarPrefab(GameObject root)
    {
        root.name = "WarriorStatusBar";
        var t = root.transform;
        var mana = Build.Obj("ManaGroup", t, typeof(HorizontalLayoutGroup));
        Build.Set(root.AddComponent<WarriorStatusBar>(), "barBG", Build.Image("BarBG", t), "transitionBar", Build.Image("TransitionBar", t), "bar", Build.Image("Bar", t),
            "levelText", Build.Text("Level", t), "followOffset", new Vector2(0, 270), "manaSpots", new[] { Build.Image("ManaSpot", mana.transform) },
            "fullManaSprite", new Sprite("mana_full", new Vector2(20, 20), new Vector2(0.5f, 0.5f)),
            "emptyManaSprite", new Sprite("mana_empty", new Vector2(20, 20), new Vector2(0.5f, 0.5f)), "manaGroupContainer", mana.GetComponent<HorizontalLayoutGroup>());
    }

    // ---- buffs ---------------------------------------------------------------------------------

    static StatusEffectValues[] Effect(StatusEffect type, int duration, float amount) => new[] { new StatusEffectValues { type = type, duration = duration, amount = amount } };

    static IEnumerable<(string name, string label, BuffStruct values)> Buffs(GameObject bomb)
    {
        var none = new StatusEffectValues[0];
        yield return ("HealthBuff", "buff-health", new BuffStruct { statusEffect = none, healPercent = 0.4f });
        yield return ("AtkBuff", "buff-atk", new BuffStruct { statusEffect = Effect(StatusEffect.ATTACK_UP, 2, 0.5f) });
        yield return ("PoisonBuff", "buff-poison", new BuffStruct { statusEffect = Effect(StatusEffect.POISONED, 3, 6) });
        yield return ("FreezeBuff", "buff-freeze", new BuffStruct { statusEffect = Effect(StatusEffect.FROZEN, 1, 0) });
        yield return ("BombBuff", "buff-bomb", new BuffStruct { statusEffect = none, damageAmount = 20, damageAnimation = bomb });
        yield return ("DefBuff", "buff-def", new BuffStruct { statusEffect = Effect(StatusEffect.DEFENSE_UP, 2, 0.4f) });
        yield return ("InvincibleBuff", "buff-invincible", new BuffStruct { statusEffect = Effect(StatusEffect.INVINCIBLE, 1, 0) });
        yield return ("MoveBuff", "buff-move", new BuffStruct { statusEffect = Effect(StatusEffect.MOVE_UP, 2, 1) });
        yield return ("ManaBuff", "buff-mana", new BuffStruct { statusEffect = none, manaPoints = 1 });
    }

    static void BuffPrefab(GameObject root, string label, BuffStruct values)
    {
        root.AddComponent<CanvasRenderer>();
        root.AddComponent<Image>().sprite = new Sprite(root.name.ToLower(), new Vector2(80, 80), new Vector2(0.5f, 0.5f));
        root.AddComponent<Button>();
        Build.Set(root.AddComponent<DraggableBuff>(), "buffValues", values, "tooltipLabel", label, "unlockedAfterNodeId", "");
    }

    static void BombBlast(GameObject root)
    {
        root.name = "BombBlast";
        root.AddComponent<DamageableBuff>();
        root.AddComponent<SpineMecanimEventHandler>();
        root.AddComponent<AnimationDestroyer>();
        root.AddComponent<Animator>().AddClip(null, 0.6f, At(0.1f, "Sfx", "VOX_CAST"), At(0.3f, "TriggerDamage"), At(0.6f, "DestroyObject"));
    }

    // ---- tiles and environments ----------------------------------------------------------------

    static void Tile<T>(GameObject root, string name) where T : Component
    {
        root.name = name;
        root.AddComponent<SpriteRenderer>().sprite = TileSprite(name);
        root.AddComponent<T>();
    }

    static void BreakablePrefab(GameObject root)
    {
        Tile<BreakableTileView>(root, "breakable");
        var parts = new[] { "leftSprite", "leftSmallSprite", "rightSprite", "rightSmallSprite", "topSprite" };
        Build.Set(root.GetComponent<BreakableTileView>(), parts.SelectMany(p => new object[] { p, Build.Obj(p, root.transform).AddComponent<SpriteRenderer>() }).ToArray());
        root.AddComponent<Animator>().AddClip("IsBroken", 0.5f, At(0.5f, "Animation_DestroyComplete"));
    }

    static void HighlightPrefab(GameObject root)
    {
        root.name = "Highlight";
        root.AddComponent<SpriteRenderer>();
        root.AddComponent<BoxCollider2D>();
        Build.Set(root.AddComponent<HighlightTileView>(), "targetHighlight", TileSprite("highlight_target"), "enemyTargetHighlightColor", new Color(1, 0.2f, 0.2f, 1),
            "breakableTargetHighlightColor", new Color(1, 0.8f, 0.2f, 1), "walkableHighlight", TileSprite("highlight_walk"),
            "walkableHighlightColor", new Color(0.3f, 0.6f, 1, 1), "aoeHighlight", TileSprite("highlight_aoe"), "aoeHighlightColor", new Color(1, 1, 1, 0.8f));
    }

    static void EnvironmentPrefab(GameObject root, string name)
    {
        GameObject Decoration(string part, float width, float height) => Engine.Prefab(null, r => { r.name = part; r.AddComponent<SpriteRenderer>().sprite = new Sprite(part, new Vector2(width, height), new Vector2(0.5f, 0.5f)); });
        var borders = new[] { Decoration(name + "_border_a", 1792, 1008), Decoration(name + "_border_b", 1792, 1008) };
        var shadow = Build.Set(new BattleGridShadow(), "shadow", Decoration(name + "_shadow", 700, 500), "tint", new Color(0, 0, 0, 0.5f));
        var light = Build.Set(new BattleGridLightOverlay(), "lightOverlay", Decoration(name + "_light", 700, 500), "tint", new Color(1, 1, 0.8f, 0.3f));
        Build.Set(root.AddComponent<BattleEnvironmentView>(), "cameraTint", name == "Cave" ? new Color(0.15f, 0.12f, 0.2f, 1) : new Color(0.3f, 0.5f, 0.3f, 1),
            "decoration", Build.Set(new BattleDecorationView(), "borders", borders, "gridShadow", shadow, "gridLightOverlay", light));
    }

    // ---- warriors ------------------------------------------------------------------------------

    static void WarriorPrefab(GameObject root, string name)
    {
        var sound = Engine.Prefab(null, r => { r.name = name + "Sfx"; r.AddComponent<WarriorSFX>(); SpineSounds(r.transform, name.ToLower()); });
        Build.Set(root.AddComponent<WarriorView>(), "_audioPrefab", sound);
        root.AddComponent<BoxCollider2D>();
        var skeleton = Build.Obj("Skeleton", root.transform);
        skeleton.transform.localPosition = new Vector3(0, 125, 0);
        var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        data.name = name;
        data.skeletonJSON = new TextAsset(SpineExport()) { name = name.ToLower() + ".json" };
        var animation = skeleton.AddComponent<SkeletonAnimation>();
        animation.skeletonDataAsset = data;
        animation.AnimationName = "idle";
        animation.loop = true;
        animation.initialSkinName = "default";
        skeleton.AddComponent<MeshRenderer>().size = new Vector3(150, 250, 0);
    }

    /// <summary>A small Spine export: a root bone keyed over each animation's length, plus its event keys.</summary>
    static string SpineExport()
    {
        var animations = new List<(string name, float length, string events)>();
        void Add(string name, float length, params (float time, string name, string value)[] events) =>
            animations.Add((name, length, string.Join(", ", events.Select(e => $"{{ \"time\": {e.time}, \"name\": \"{e.name}\"" + (e.value == null ? " }" : $", \"string\": \"{e.value}\" }}")))));
        (float, string, string) Sfx(float time, string value) => (time, "Sfx", value);
        (float, string, string) Text(float time) => (time, "TextAnimation", null);
        foreach (var suffix in new[] { "", "_twohanded" })
        {
            foreach (var idle in new[] { "idle", "selected_idle", "selected_on", "selected_off", "run" }) Add(idle + suffix, 1f);
            Add("hit" + suffix, 0.4f, Sfx(0.05f, "(player)_hurt"));
            Add("hit_ranged" + suffix, 0.4f, Sfx(0.05f, "(player)_hurt"));
            Add("block" + suffix, 0.4f);
            Add("ko" + suffix, 0.8f, Sfx(0.1f, "(player)_death"));
            Add("special_tell" + suffix, 0.6f, Sfx(0.1f, "VOX_ROAR"));
        }
        Add("attack_melee", 0.6f, Sfx(0.1f, "(player)_swing"), Text(0.35f));
        Add("attack_twohanded", 0.7f, Sfx(0.1f, "(player)_swing"), Text(0.4f));
        Add("attack_ranged", 0.7f, Sfx(0.1f, "(player)_shoot"), Text(0.45f));
        Add("hit_special", 0.5f, Sfx(0.05f, "(player)_hurt"));
        Add("ko_special", 0.8f, Sfx(0.1f, "(player)_death"));
        Add("special_execute", 1f, Sfx(0.1f, "(player)_cast"), Text(0.6f));
        foreach (var direction in Directions) Add("special_execute_default_" + direction, 1f, Sfx(0.1f, "(player)_cast"), Text(0.6f));
        var body = string.Join(",\n    ", animations.Select(a =>
            $"\"{a.name}\": {{ \"bones\": {{ \"root\": {{ \"rotate\": [ {{ \"time\": 0, \"angle\": 0 }}, {{ \"time\": {a.length}, \"angle\": 0 }} ] }} }}, \"events\": [ {a.events} ] }}"));
        return "{ \"skeleton\": { \"spine\": \"3.6\" }, \"bones\": [ { \"name\": \"root\" } ], \"skins\": { \"default\": {} },\n"
            + "  \"events\": { \"TextAnimation\": {}, \"Sfx\": {}, \"SpineAnimation\": {} },\n  \"animations\": {\n    " + body + "\n  }\n}";
    }

    // ---- windows -------------------------------------------------------------------------------

    static void BattleWonPrefab(GameObject root)
    {
        var t = root.transform;
        Build.Text("Banner", t, "Victory!");
        var gold = Build.Obj("GoldGroup", t);
        var goldGroup = Build.Set(gold.AddComponent<GoldGroup>(), "goldImage", Build.Image("GoldImage", gold.transform), "goldText", Build.Text("GoldText", gold.transform),
            "animationText", Build.Text("GoldGained", gold.transform));
        gold.AddComponent<Animator>().AddClip("isAnimatingGold", 0.5f, At(0.5f, "AnimatorGoldAnimationComplete"));
        var card = Engine.Prefab(null, WarriorCardPrefab);
        Build.Set(root.AddComponent<BattleWonWindow>(), "goldGroup", goldGroup, "warriorCardPrefab", card.GetComponent<WarriorCard>(),
            "cardContainer", Build.Obj("Cards", t).transform);
    }

    static void WarriorCardPrefab(GameObject root)
    {
        root.name = "WarriorCard";
        var t = root.transform;
        // The level-up animator sits on the card itself, since its events call the card.
        var levelUp = root.AddComponent<Animator>();
        levelUp.AddClip("isAnimatingLevelUp", 0.6f, At(0.3f, "AnimatorIncrementLevel"), At(0.6f, "AnimatorLevelUpComplete"));
        var experience = Build.Obj("Experience", t, typeof(Animator)).GetComponent<Animator>();
        experience.AddClip("isAnimatingExperience", 0.5f);
        Build.Set(root.AddComponent<WarriorCard>(), "experienceFill", Build.Image("ExperienceFill", t), "warriorNameText", Build.Text("Name", t),
            "currentLevelText", Build.Text("Level", t), "maxLevelText", Build.Text("MaxLevel", t), "experienceText", Build.Text("ExperienceGained", t),
            "warriorImage", Build.Image("Portrait", t), "levelUpAnimator", levelUp, "experienceAnimator", experience);
    }

    static void BattleLostPrefab(GameObject root)
    {
        var t = root.transform;
        var revive = Build.Button("ReviveButton", t, "");
        var surrender = Build.Button("SurrenderButton", t, "");
        Build.Set(root.AddComponent<BattleLostWindow>(), "reviveButton", revive, "surrenderButton", surrender, "bannerText", Build.Text("Banner", t),
            "reviveText", Build.Label(revive), "surrenderText", Build.Label(surrender), "goldText", Build.Text("GoldText", t));
    }
}
