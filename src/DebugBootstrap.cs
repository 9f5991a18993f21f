/*
 * On start, loads a Debug/Bootstrap text resource if present, parses it as JSON, reads its mode
 * field, then deletes the matching JSON file under Assets/Resources.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class DebugBootstrap : MonoBehaviour
{
    static Dictionary<string, int> _levelIndexByBattleId;

    void Start()
    {
        // Resources paths omit the file extension; the result is null when no such asset is
        // bundled.
        var asset = Resources.Load ("Debug/Bootstrap") as TextAsset;

        if (asset != null)
        {
            var json = JSON.Parse (asset.text);

            switch (json["mode"].Value)
            {
                case "conversation":
                    break;
                case "battle":
                    break;
            }

            File.Delete("Assets/Resources/Debug/Bootstrap.json");
        }
    }
}
