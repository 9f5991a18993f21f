/*
 * Saved data: one flat JSON object of key -> string per user id, kept at
 * <persistentDataPath>/<userId>.json and written on every change. A key the file lacks reads as a
 * new player's value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public static class PersistanceSystem
{
    /// <summary>
    /// Defaults for every known key; Load starts from a copy of these and lets the file override,
    /// so keys the file lacks keep these values. Warrior_Levels holds nested JSON text with an
    /// empty warriors list.
    /// </summary>
    private static readonly Dictionary<string, string> NewPlayer = new Dictionary<string, string>
    {
        { "Music_Muted", "false" },
        { "Sfx_Muted", "false" },
        { "Player_Gold", "100" },
        { "Unlocked_Party_Members", "Knight,Archer,Mage" },
        { "Active_Party_Members", "Knight,Archer" },
        { "Warrior_Levels", "{\"warriors\":[]}" },
        { "Tutorials_Completed", "" },
        { "Completed_Nodes", "" },
        { "Last_Level_Completed", "" }
    };

    /// <summary>
    /// Picks the save file name; Init must run before LoadAllData for any user other than
    /// "default".
    /// </summary>
    private static string _userId = "default";
    /// <summary>
    /// Starts as the defaults, so reads made before any load return new-player values.
    /// </summary>
    private static Dictionary<string, string> _data = new Dictionary<string, string>(NewPlayer);

    /// <summary>
    /// Example: user "abc" maps to abc.json inside the platform's persistent data folder.
    /// </summary>
    private static string SavePath(string userId)
    {
        return Path.Combine(Application.persistentDataPath, userId + ".json");
    }

    public static void Init(string userId)
    {
        _userId = userId;
    }

    /// <summary>
    /// An existing file is read but not rewritten; a missing one is created holding the full
    /// default set.
    /// </summary>
    public static void LoadAllData()
    {
        string path = SavePath(_userId);
        if (File.Exists(path))
        {
            Load(File.ReadAllText(path));
            return;
        }
        // Loading an empty object yields exactly the defaults, which Save then writes out.
        Load("{}");
        Save();
        Debug.Log(string.Format("A new player's save was created for user '{0}' at {1}", _userId, path));
    }

    /// <summary>
    /// Keys with no default and absent from the file give an empty string, never null.
    /// </summary>
    public static string GetValueFor(string key)
    {
        string value;
        return _data.TryGetValue(key, out value) ? value : string.Empty;
    }

    /// <summary>
    /// Each call rewrites the whole file, so a run of changes hits the disk once per change.
    /// </summary>
    public static void PersistData(string key, string value)
    {
        _data[key] = value;
        Save();
    }

    /// <summary>
    /// Example: values Knight and Mage with separator "," are stored as "Knight,Mage".
    /// </summary>
    public static void PersistData(string key, string[] values, string separator)
    {
        PersistData(key, string.Join(separator, values));
    }

    /// <summary>
    /// Deleting the current user's file also resets memory to defaults without writing a new file;
    /// deleting another user's file leaves memory alone. File.Delete does not fail when the file is
    /// already gone.
    /// </summary>
    public static void DeleteUserSave(string userId)
    {
        File.Delete(SavePath(userId));
        if (userId == _userId)
        {
            Load("{}");
        }
    }

    /// <summary>
    /// Removes every .json file in the folder, which covers all users' saves, then resets memory
    /// without saving.
    /// </summary>
    public static void DeleteAllData()
    {
        if (Directory.Exists(Application.persistentDataPath))
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.json"))
            {
                File.Delete(file);
            }
        }
        Load("{}");
    }

    /// <summary>
    /// Merges the given JSON over the defaults, makes it current and writes it under the current
    /// user's file.
    /// </summary>
    public static void DeserializeAndLoadData(string json)
    {
        Load(json);
        Save();
    }

    /// <summary>
    /// The new dictionary is swapped in only at the end, so a parse error or a root that is not an
    /// object throws before _data changes.
    /// </summary>
    private static void Load(string json)
    {
        var data = new Dictionary<string, string>(NewPlayer);
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                // Strings are kept unquoted; numbers, booleans, arrays and objects keep their raw
                // JSON text, so true becomes "true" and {"a":1} stays that text.
                data[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
            }
        }
        _data = data;

        // Example: "n1,,n2" yields [n1, n2], and an empty value yields an empty list rather than
        // one empty entry.
        GameModel.CompletedMapNodes = GetValueFor("Completed_Nodes").Split(',').Where(node => node != string.Empty).ToList();
        GameModel.LastCompletedMapNode = GetValueFor("Last_Level_Completed");
    }

    private static void Save()
    {
        // Creates the folder if it is missing; the file is then overwritten in full.
        Directory.CreateDirectory(Application.persistentDataPath);
        var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        File.WriteAllText(SavePath(_userId), JsonSerializer.Serialize(_data, options));
    }
}
