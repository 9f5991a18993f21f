// Builds the meta game in code: the Bootstrap scene (managers, canvas, loading screen, tutorial,
// audio, conversation engine, boot object), the MetaMap scene, and the meta windows and pointers.
using System;
using System.Linq;
using SchizoWeb;
using SchizoWeb.Unity;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class MetaScenes
{
    public static void Register()
    {
        Engine.Prefab("Windows/Settings", SettingsPrefab);
        Engine.Prefab("Windows/PartyStatus", PartyStatusPrefab);
        Engine.Prefab("Tutorial/ArrowPointer", root => Pointer(root, "TutorialArrow"));
        Engine.Prefab("Tutorial/HandPointer", root => Pointer(root, "TutorialHand"));
        Engine.Scenes["Bootstrap"] = BootstrapScene;
        Engine.Scenes["MetaMap"] = MetaMapScene;
    }


    static void MainCamera()
    {
        var camera = Build.Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        camera.orthographicSize = 540;
        camera.transform.position = new Vector3(0, 0, -10);
    }

    static void Pointer(GameObject root, string sprite)
    {
        root.AddComponent<CanvasRenderer>();
        root.AddComponent<Image>().sprite = new Sprite(sprite, new Vector2(64, 64), new Vector2(0.5f, 0.5f));
        root.AddComponent<Animator>().AddClip("Vanish", 0.5f);
    }

    static void SettingsPrefab(GameObject root)
    {
        var music = Build.Button("MusicToggle", root.transform, "");
        var sfx = Build.Button("SfxToggle", root.transform, "");
        Build.Set(root.AddComponent<SettingsWindow>(), "titleText", Build.Text("Title", root.transform), "musicToggle", music, "musicText", Build.Label(music),
            "sfxToggle", sfx, "sfxText", Build.Label(sfx), "closeButton", Build.Button("CloseButton", root.transform, ""));
    }

    static void PartyStatusPrefab(GameObject root)
    {
        var title = Build.Text("Title", root.transform);
        var row = Build.Obj("MemberRow", Build.Obj("Members", root.transform).transform);
        Build.Set(row.AddComponent<WarriorCard>(), "experienceFill", Build.Image("ExperienceFill", row.transform), "warriorNameText", Build.Text("Name", row.transform),
            "currentLevelText", Build.Text("Level", row.transform), "maxLevelText", Build.Text("MaxLevel", row.transform),
            "experienceText", Build.Text("ExperienceGained", row.transform), "warriorImage", Build.Image("Portrait", row.transform),
            "levelUpAnimator", Build.Obj("LevelUp", row.transform, typeof(Animator)).GetComponent<Animator>(),
            "experienceAnimator", Build.Obj("Experience", row.transform, typeof(Animator)).GetComponent<Animator>());
        Build.Text("Stats", row.transform);
        Build.Button("ToggleButton", row.transform, "");
        Build.Set(root.AddComponent<PartyStatusWindow>(), "titleText", title, "memberRow", row, "closeButton", Build.Button("CloseButton", root.transform, ""));
    }

    static void BootstrapScene()
    {
        MainCamera();
        var canvas = Build.Obj("Canvas", null, typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        var versionText = Build.Text("VersionText", canvas.transform);
        var tutorial = Build.Obj("Tutorial", canvas.transform, typeof(TutorialController), typeof(TutorialView));
        var tutorialView = Build.Set(tutorial.GetComponent<TutorialView>(), "arrowPrefab", Resources.Load("Tutorial/ArrowPointer"),
            "handPrefab", Resources.Load("Tutorial/HandPointer"), "messageText", Build.Text("Message", tutorial.transform));
        var tutorialController = Build.Set(tutorial.GetComponent<TutorialController>(), "tutorialView", tutorialView);

        var loading = Build.Obj("LoadingScreen", null, typeof(Canvas), typeof(LoadingScreen));
        Build.Set(loading.GetComponent<LoadingScreen>(), "loadingText", Build.Text("LoadingText", loading.transform));

        Build.Obj("EventManager", null, typeof(EventManager));
        Build.Obj("WindowManager", null, typeof(WindowManager)).GetComponent<WindowManager>().Windows = new[]
        {
            (WindowType.BATTLE_WON, "Windows/BattleWon"), (WindowType.BATTLE_LOST, "Windows/BattleLost"),
            (WindowType.PARTY_STATUS, "Windows/PartyStatus"), (WindowType.SETTINGS, "Windows/Settings")
        }.Select(w => new WindowsStruct { WindowType = w.Item1, Window = (Resources.Load(w.Item2) as GameObject)?.GetComponent<UIWindow>() })
         .Where(w => w.Window != null).ToArray();

        var audio = Build.Obj("AudioManager", null, typeof(AudioManager));
        foreach (var channel in new[] { "UserInterface", "SpineVOX", "SpineFootsteps", "Generic" }) Build.Obj(channel, audio.transform, typeof(AudioSource));
        Build.Set(audio.GetComponent<AudioManager>(), "frontEndAudioSources", audio, "masterMixer", new AudioMixer(), "musicSnapshots",
            Enum.GetValues(typeof(MusicPreset)).Cast<MusicPreset>()
                .Select(p => new MusicSnapshot { Name = p, Snapshot = new AudioMixerSnapshot(p.ToString()), TransitionInTime = 1f }).ToArray());

        Build.Obj("BackendRequestManager", null, typeof(BackendServiceConfig), typeof(AnalyticEventDispatcher), typeof(BackendRequestManager));
        Build.Obj("Adjust");

        var conversation = Build.Obj("ConversationEngine", null, typeof(Canvas), typeof(ConversationEngine));
        var next = Build.Button("ConversationView", conversation.transform);
        next.gameObject.SetActive(false);
        var conversationView = Build.Set(next.gameObject.AddComponent<ConversationView>(), "background", next.GetComponent<Image>(), "nextButton", next,
            "speakerText", Build.Text("Speaker", next.transform), "lineText", Build.Text("Line", next.transform));
        Build.Set(conversation.GetComponent<ConversationEngine>(), "conversationView", conversationView);

        var sfx = Build.Obj("UserInterfaceSFX", null, typeof(UserInterfaceSFX));
        foreach (UserInterfaceSoundEffectEnum effect in Enum.GetValues(typeof(UserInterfaceSoundEffectEnum)))
            Build.Set(Build.Obj(effect.ToString(), sfx.transform).AddComponent<UserInterfaceSoundEffect>(), "soundEffectEnum", effect,
                "output", SFXOutput.UI, "sounds", new[] { new AudioClip(effect.ToString().ToLower()) });

        Build.Obj("DebugBootstrap", null, typeof(DebugBootstrap));
        Build.Set(Build.Obj("Bootstrap").AddComponent<Bootstrap>(), "versionText", versionText, "loadingScreen", loading.GetComponent<LoadingScreen>(),
            "tutorialController", tutorialController, "localeFiles", new[] { Build.Asset("Locales/en") },
            "servicesText", Build.Asset("Services"), "versionInfo", Build.Asset("Version"));
    }

    static void MetaMapScene()
    {
        MainCamera();
        var map = Build.Obj("MetaMap", null, typeof(MetaMap)).GetComponent<MetaMap>();
        var area = Build.Obj("Area1", map.transform, typeof(MapArea));
        var nodes = new[] { ("1", "0Tutorial", "", -600f, -200f), ("2", "1Forest", "1", 0f, 100f), ("3", "2Cave", "2", 600f, -100f) }.Select(n =>
        {
            var node = Build.Obj("Node" + n.Item1, area.transform, typeof(BoxCollider2D));
            node.transform.position = new Vector3(n.Item4, n.Item5, 0);
            node.GetComponent<BoxCollider2D>().size = new Vector2(120, 120);
            foreach (var state in new[] { MapNode.COMPLETED, MapNode.OPEN, MapNode.LOCKED }) Build.Sprite(state, node.transform, 100, 100);
            return Build.Set(node.AddComponent<MapNode>(), "nodeId", n.Item1, "battleId", n.Item2, "previousNodeId", n.Item3, "metaMap", map);
        }).ToArray();
        Build.Set(area.GetComponent<MapArea>(), "mapNodes", nodes);

        var ui = Build.Obj("MapUI", null, typeof(Canvas));
        var popUp = Build.Button("LevelDetailPopUp", ui.transform);
        popUp.gameObject.SetActive(false);
        Build.Set(popUp.gameObject.AddComponent<LevelDetailPopUp>(), "battleNameText", Build.Text("BattleName", popUp.transform),
            "waveCountText", Build.Text("Waves", popUp.transform), "recommendedLevelText", Build.Text("Level", popUp.transform),
            "goText", Build.Text("Go", popUp.transform), "panelButton", popUp);
        Build.Set(map, "mapAreas", new[] { area.GetComponent<MapArea>() }, "levelDetailPopUp", popUp.GetComponent<LevelDetailPopUp>());

        Build.Button("SettingsButton", ui.transform).gameObject.AddComponent<SettingsButton>();
        Build.Button("PartyStatusButton", ui.transform).gameObject.AddComponent<PartyStatusButton>();

        var title = Build.Obj("TitleScreen", ui.transform);
        Button B(string name, string label = null) => Build.Button(name, title.transform, label);
        var overlay = B("Overlay");
        var logo = B("Logo");
        var play = B("PlayButton", "");
        Build.Set(Build.Label(play).gameObject.AddComponent<LocalText>(), "key", "ui-play");
        Build.Set(title.AddComponent<TitleScreenView>(), "overlay", overlay, "logoImage", logo, "playButton", play,
            "linkButton", B("LinkButton"), "crossPromoButton", B("CrossPromoButton"), "metaMap", map);
    }
}
