// Stand-in for spine-unity (SkeletonAnimation, SkeletonDataAsset, SkeletonUtilityBone): reads a Spine JSON export and plays it.
using System.Collections.Generic;
using System.Text.Json;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Placeholder: the game imports the namespace but uses nothing from it.</summary>
    public static class SpineUnity { }
}

public class SkeletonDataAsset : ScriptableObject
{
    public TextAsset skeletonJSON;
    SkeletonData _data;

    /// <summary>Parses the export once: each animation's event keys, and its duration as the last key time in any of its timelines.</summary>
    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (_data != null) return _data;
        if (skeletonJSON == null)
        {
            if (!quiet) Debug.LogError("SkeletonDataAsset " + name + " has no skeleton JSON");
            return null;
        }
        using var doc = JsonDocument.Parse(skeletonJSON.text);
        var root = doc.RootElement;
        var data = new SkeletonData();
        root.TryGetProperty("events", out var defaults);
        if (root.TryGetProperty("animations", out var animations))
            foreach (var a in animations.EnumerateObject())
            {
                var events = new List<Spine.Event>();
                if (a.Value.TryGetProperty("events", out var keys))
                    foreach (var key in keys.EnumerateArray())
                    {
                        string eventName = key.GetProperty("name").GetString();
                        var e = new Spine.Event(Number(key, "time"), new EventData(eventName));
                        if (key.TryGetProperty("string", out var s)) e.String = s.GetString();
                        else if (defaults.ValueKind == JsonValueKind.Object && defaults.TryGetProperty(eventName, out var d) && d.TryGetProperty("string", out s))
                            e.String = s.GetString();
                        events.Add(e);
                    }
                data.animations.Add(new Spine.Animation(a.Name, events, LastTime(a.Value)));
            }
        return _data = data;
    }

    static float Number(JsonElement e, string key) => e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0;

    static float LastTime(JsonElement e)
    {
        float max = 0;
        if (e.ValueKind == JsonValueKind.Object)
            foreach (var p in e.EnumerateObject())
                max = System.Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LastTime(p.Value));
        else if (e.ValueKind == JsonValueKind.Array)
            foreach (var item in e.EnumerateArray()) max = System.Math.Max(max, LastTime(item));
        return max;
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    /// <summary>
    /// A plain field read once in Awake; in spine-unity, assigning AnimationName later starts that
    /// animation, but here it changes nothing.
    /// </summary>
    public string AnimationName;
    public bool loop;
    /// <summary>
    /// Not read here; spine-unity sets this skin on the skeleton when it initializes.
    /// </summary>
    public string initialSkinName;
    public float timeScale = 1;

    public Spine.AnimationState state { get; private set; }
    public Skeleton skeleton { get; private set; }

    void Awake()
    {
        var data = skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData(false);
        if (data == null) return;
        skeleton = new Skeleton(data);
        state = new Spine.AnimationState(data);
        if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
    }

    void Update()
    {
        if (state == null) return;
        state.Update(Time.deltaTime * timeScale);
        // No mesh is built, so nothing is drawn; spine-unity's SkeletonAnimation also poses the
        // skeleton and renders it.
        state.Apply(skeleton);
    }
}

public class SkeletonUtilityBone : MonoBehaviour
{
    public string boneName;
}
