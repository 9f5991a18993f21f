// The start: a console program standing in for the Unity player. It registers the scenes and prefabs
// built in code, loads the Bootstrap scene, then runs one typed command a line (from standard input
// or the script file given as the first argument).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main, Run and Show all read and drive the shared Engine state, so commands act on whatever scene
/// the previous command left loaded.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unknown command word; keep it in step with the cases
    /// in Run.
    /// </summary>
    const string Help = "commands: frames N | wait SECONDS | click OBJECT | tap X Y | press X Y | release X Y | drag OBJECT X Y | console COMMAND ARGS... | show | example NAME ARGS... | quit";

    public static int Main(string[] args)
    {
        Screen.SetResolution(1920, 1080, true);
        Start();
        // A first argument is taken as a script path; any further arguments are ignored.
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Console.WriteLine(Help);
        string line;
        // The loop stops at end of input, when the game itself requests a quit, or on the quit
        // command; the quit flag is checked before reading, so no further line is consumed once it
        // is set.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed, so script
            // files can carry comments.
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            Engine.Guard(() => Run(line));
        }
        return 0;
    }

    /// <summary>Registers every scene and prefab, then loads the Bootstrap scene on the first frame.</summary>
    public static void Start()
    {
        MetaScenes.Register();
        BattleScenes.Register();
        // The scenes must be registered before LoadLevel can find Bootstrap, and the single Frame
        // call runs that first frame before any command is read.
        Application.LoadLevel("Bootstrap");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Empty entries are removed, so "tap  10 20" still gives three words; Main passes only
        // trimmed, non-empty lines, so words[0] always exists.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers parse with the invariant culture, so "0.5" reads the same on any locale; At(i)
        // takes words i and i+1 as X and Y with Z zero.
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        Vector3 At(int i) => new Vector3(F(i), F(i + 1), 0);
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(words[1]); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                break;
            // wait 2 runs (int)(2 * 60) = 120 frames with a 16 ms sleep after each; waits under
            // 1/60 second run no frames at all.
            case "wait":
                // Frames paced in real time, for work that waits on the network.
                for (int i = (int)(F(1) * 60); i > 0 && !Engine.QuitRequested; i--) { Engine.Frame(); Thread.Sleep(16); }
                break;
            case "click":
                // A scene object wins over a GUI button with the same label, and a GUI click runs
                // one frame before it is reported.
                var target = Find(words[1]);
                if (target != null) Console.WriteLine(Engine.Click(target) ? "clicked " + Path(target) : "not clickable: " + Path(target));
                else if (Engine.GuiButtons.Contains(words[1])) { Engine.ClickGui(words[1]); Engine.Frame(); Console.WriteLine("clicked GUI " + words[1]); }
                else Console.WriteLine("no such object: " + words[1]);
                break;
            case "tap":
                Report("tap", Engine.MouseDown(At(1)));
                Engine.MouseUp(At(1));
                break;
            case "press":
                Report("press", Engine.MouseDown(At(1)));
                break;
            case "release":
                Report("release", Engine.MouseUp(At(1)));
                break;
            case "drag":
                var dragged = Find(words[1]);
                if (dragged == null) Console.WriteLine("no such object: " + words[1]);
                else Engine.Drag(dragged, At(2));
                break;
            case "console":
                // Everything after the first space is passed on with its spacing kept; "console"
                // alone has no space, so IndexOf gives -1 and Substring(0) passes the word
                // "console" itself.
                CommandHandlers.Execute(line.Substring(line.IndexOf(' ') + 1));
                break;
            case "show":
                Show();
                break;
            case "example":
                Examples.Run(words.Skip(1).ToArray());
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    static void Report(string what, GameObject hit) => Console.WriteLine(hit == null ? what + ": nothing there" : what + ": " + Path(hit));

    /// <summary>An active scene object by name or by the end of its path, e.g. "PlayButton" or "Title/PlayButton".</summary>
    public static GameObject Find(string nameOrPath) =>
        Engine.SceneObjects.Where(g => g.activeInHierarchy).LastOrDefault(g => ("/" + Path(g)).EndsWith("/" + nameOrPath));

    /// <summary>
    /// Paths run from the root down, e.g. Canvas/Title/PlayButton; Find puts "/" before both sides,
    /// so "Button" does not match ".../PlayButton", and among several matches it takes the last.
    /// </summary>
    public static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>The screen stand-in: each active text, button, image, sprite and skeleton with its state.</summary>
    public static void Show()
    {
        Console.WriteLine($"scene {Application.loadedLevelName}, frame {Time.frameCount}");
        // Objects under any disabled Canvas up the parent chain are left out even when active
        // themselves.
        foreach (var go in Engine.SceneObjects.Where(g => g.activeInHierarchy && g.GetComponentsInParent<Canvas>().All(c => c.enabled)))
        {
            // The cast requires every listed object to have a RectTransform; a plain Transform
            // throws InvalidCastException.
            var rt = (RectTransform)go.transform;
            // Objects anchored away from the centre are placed by anchorMin, centred ones by world
            // X and Y.
            var at = rt.anchorMin != new Vector2(0.5f, 0.5f) ? " anchor " + rt.anchorMin : " at " + (Vector2)go.transform.position;
            var tile = go.GetComponentInParent<ITileView>();
            if (tile != null) at += $" tile ({tile.CurrentGridPos.x}, {tile.CurrentGridPos.y})";
            // Each component is checked on its own, so one object can print several lines, such as
            // a button and its image.
            foreach (var c in go.GetComponents<Component>())
                switch (c)
                {
                    case Text t when t.enabled: Console.WriteLine($"  text    {Path(go)}{at} \"{t.text}\""); break;
                    // Buttons are always listed, marked "(disabled)" when either not interactable
                    // or switched off.
                    case Button b: Console.WriteLine($"  button  {Path(go)}{at}{(b.interactable && b.enabled ? "" : " (disabled)")}"); break;
                    case Image i when i.enabled: Console.WriteLine($"  image   {Path(go)}{at}{(i.sprite != null ? " " + i.sprite.name : "")}{(i.fillAmount < 1 ? $" fill {i.fillAmount:0.##}" : "")}"); break;
                    case SpriteRenderer s when s.enabled && s.sprite != null: Console.WriteLine($"  sprite  {Path(go)}{at} {s.sprite.name}{(s.color.a < 1 ? $" alpha {s.color.a:0.##}" : "")}"); break;
                    case SkeletonAnimation k when k.state != null: Console.WriteLine($"  skeleton {Path(go)}{at} {k.state}{(k.skeleton.FlipX ? " (facing left)" : "")}"); break;
                }
        }
        foreach (var label in Engine.GuiButtons) Console.WriteLine($"  gui     \"{label}\"");
    }
}
