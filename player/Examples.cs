// Short examples for the game's parts that no scene holds (or that no job calls), started by the
// player's `example NAME ARGS...` command in whatever scene is loaded.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Examples
{
    const string Names = "examples: http PORT | camera PADDING | customlog show|clear | localtext KEY | destroyer SECONDS | timescale SECONDS | shadow | version TEXT | fader STEP | reverse WORDS...";

    public static void Run(string[] args)
    {
        string Arg(int i, string fallback) => args.Length > i ? args[i] : fallback;
        float F(int i, float fallback) => float.Parse(Arg(i, fallback.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        switch (Arg(0, ""))
        {
            case "http": HttpExample.Start(int.Parse(Arg(1, "8080"))); break;
            case "camera": Camera(F(1, 100)); break;
            case "customlog":
                if (Arg(1, "show") == "clear") CustomLog.ClearLog(CustomLogType.BATTLE);
                CustomLog.ShowLog(CustomLogType.BATTLE.ToString());
                break;
            case "localtext": LocalText(Arg(1, "loading")); break;
            case "destroyer": Destroyer(F(1, 0.5f)); break;
            case "timescale": TimeScale(F(1, 1)); break;
            case "shadow": Shadow(); break;
            case "version":
                VersionInfo.LoadVersionInfo(new TextAsset(Arg(1, "1.0.0#local")));
                Console.WriteLine($"version \"{VersionInfo.VersionString}\", client {VersionInfo.ClientVersion}");
                break;
            case "fader": Fader(F(1, 0.04f)); break;
            case "reverse": Console.WriteLine(string.Join(" ", args.Skip(1).ToList().FastReverse())); break;
            default: Console.WriteLine(Names); break;
        }
    }

    static void Frames(int n) { while (n-- > 0) Engine.Frame(); }

    static void Report(string what)
    {
        var cam = UnityEngine.Camera.main;
        Console.WriteLine($"{what}: camera at {(Vector2)cam.transform.position}, size {cam.orthographicSize:0.##}, visible width {2 * cam.orthographicSize * Screen.width / Screen.height:0.##}");
    }

    static void Camera(float padding)
    {
        CameraUtils.UpdateCameraPadding(padding);
        Report("padding " + padding);
        CameraUtils.ZoomIn(new Vector3(300, 150, 0));
        Frames(40);
        Report("ZoomIn (300, 150)");
        CameraUtils.ResetToDefaultPosition(() => Console.WriteLine("reset complete"));
        Frames(40);
        Report("ResetToDefaultPosition (tweened)");
        CameraUtils.ZoomInOnPosition(new Vector3(100, 50, -10));
        Frames(40);
        Report("ZoomInOnPosition (100, 50)");
        CameraUtils.ResetToDefaultPosition(() => Console.WriteLine("reset complete"));
        Frames(40);
        CameraUtils.ResetToDefaultPosition(() => Console.WriteLine("reset complete at once (not zoomed)"));
        Report("ResetToDefaultPosition (snapped)");
        CameraUtils.ShakeCamera(new CameraShakeSettings());
        Frames(10);
        Report("shaking");
        Frames(30);
        Report("after the shake");
    }

    static void LocalText(string key)
    {
        var go = Build.Obj("LocalTextExample", GameObject.Find("Canvas")?.transform);
        go.SetActive(false);
        var text = go.AddComponent<Text>();
        Build.Set(go.AddComponent<LocalText>(), "key", key);
        go.SetActive(true);
        Console.WriteLine($"LocalText \"{key}\" shows \"{text.text}\"");
        UnityEngine.Object.Destroy(go);
    }

    static void Destroyer(float seconds)
    {
        var go = Build.Obj("AnimationDestroyerExample", null, typeof(AnimationDestroyer));
        go.AddComponent<Animator>().AddClip(null, seconds, new AnimationEvent { time = seconds, functionName = "DestroyObject" });
        int frames = 0;
        while (go != null && frames < 600) { Engine.Frame(); frames++; }
        Console.WriteLine(go == null ? $"destroyed by its animation event after {frames} frames" : "still there");
    }

    static void TimeScale(float seconds)
    {
        var go = Build.Obj("TimeScaleExample", null, typeof(TimeScaleIndependentUpdate));
        var update = go.GetComponent<TimeScaleIndependentUpdate>();
        bool done = false;
        IEnumerator Wait() { yield return update.TimeScaleIndependentWaitForSeconds(seconds); done = true; }
        update.StartCoroutine(Wait());
        Time.timeScale = 0;
        Frames(2);
        Console.WriteLine($"timeScale 0: real-time delta {update.DeltaTime:0.####}");
        Time.timeScale = 1;
        GameModel.PauseGame();
        Frames(30);
        Console.WriteLine($"game paused for 30 frames: delta {update.DeltaTime:0.####}");
        GameModel.ResumeGame();
        int frames = 32;
        while (!done && frames < 6000) { Engine.Frame(); frames++; }
        Console.WriteLine($"wait of {seconds}s ended after {frames} frames ({frames / 60f:0.##}s of frames, 30 of them paused)");
        UnityEngine.Object.Destroy(go);
    }

    static void Shadow()
    {
        // The component sits on the skeleton's utility object below the character, as on a rig.
        var character = Build.Obj("Character");
        var root = Build.Obj("SkeletonUtility", character.transform, typeof(Rigidbody));
        root.SetActive(false);
        root.AddComponent<SkeletonUtilityKinematicShadow>();
        var arm = Build.Obj("Arm", root.transform, typeof(Rigidbody), typeof(Joint), typeof(Collider));
        arm.AddComponent<SkeletonUtilityBone>().boneName = "arm";
        arm.GetComponent<Joint>().connectedAnchor = new Vector3(1, 0, 0);
        root.transform.localScale = new Vector3(2, 2, 1);
        root.SetActive(true);
        Frames(2);
        var shadow = character.transform.Find("SkeletonUtility(Clone)");
        var shadowArm = shadow.Find("Arm");
        Console.WriteLine($"hidden copy: {Program.Path(shadow.gameObject)} ({shadow.gameObject.hideFlags}), its joint anchor {shadowArm.GetComponent<Joint>().connectedAnchor}");
        Console.WriteLine($"original arm keeps rigidbody/joint/collider: {arm.GetComponent<Rigidbody>() != null}/{arm.GetComponent<Joint>() != null}/{arm.GetComponent<Collider>() != null}");
        shadowArm.localPosition = new Vector3(0.5f, -1, 0);
        Frames(1);
        Console.WriteLine($"copy's arm moved to {shadowArm.localPosition}; original arm now at {arm.transform.localPosition}");
        UnityEngine.Object.Destroy(character);
    }

    static void Fader(float step)
    {
        int frames = 0;
        ScreenFader.Create(fader =>
        {
            Console.WriteLine($"faded in after {frames} frames");
            fader.FadeOut(f =>
            {
                Console.WriteLine($"faded out after {frames} frames");
                UnityEngine.Object.Destroy(f.gameObject);
            });
        }, false, step);
        while (frames < 600 && Engine.SceneObjects.Any(g => g.name == "ScreenFader")) { Engine.Frame(); frames++; }
    }
}
