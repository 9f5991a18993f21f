/*
 * Static, process-wide store for game data shared across scenes. It holds loaded conversations,
 * the current services model, warriors, tutorials, level details, map progress, party, currency,
 * unlocked buffs, and the pause and game-state flags. The static constructor creates empty
 * collections and unlocks only "manabuff". Completing a map node writes both the last node and the
 * full completed list through PersistanceSystem. Lookups for conversations, warriors and the
 * services model throw instead of returning null.
 */
using UnityEngine;
using System.Collections.Generic;

static public class GameModel
{
    /// <summary>
    /// Tile size in world units, exposed through TileSize. The highlight and warrior views size
    /// their colliders from it.
    /// </summary>
    const float BaseTileSize = 188f;

    public static string TutorialLevelId = "0Tutorial";

    private static Dictionary<string, ConversationModel> _conversations;
    private static List<string> _completedMapNodes;
    private static string _lastCompletedMapNode;
    private static ServicesModel _currentServicesModel;
    private static Dictionary<string, WarriorModel> _warriors;
    private static Dictionary<string, TutorialModel> _tutorials;
    private static Dictionary<string, LevelDetailModel> _levelDetails;
    private static StatFactors _statFactors;

    static GameModel()
    {
        _conversations = new Dictionary<string, ConversationModel>();
        _completedMapNodes = new List<string>();
        _lastCompletedMapNode = string.Empty;
        _currentServicesModel = null;
        _warriors = new Dictionary<string, WarriorModel>();
        _tutorials = new Dictionary<string, TutorialModel>();
        _levelDetails = new Dictionary<string, LevelDetailModel>();
        // Every run starts with "manabuff" unlocked, and SetBuffUnlocked only appends to this
        // list.
        UnlockedBuffs = new List<string>() { "manabuff" };

    }


    /// <summary>
    /// Set only through UpdateGameState.
    /// </summary>
    public static GameState CurrenGameState
    {
        get;
        private set;
    }

    /// <summary>
    /// This is a fixed vertical offset and has no setter.
    /// </summary>
    public static float BoardOffsetY
    {
        get
        {
            return 75;
        }
    }

    public static List<string> CompletedMapNodes
    {
        get
        {
            return _completedMapNodes;
        }
        set
        {
            _completedMapNodes = value;
        }
    }
    public static string LastCompletedMapNode
    {
        get
        {
            return _lastCompletedMapNode;
        }
        set
        {
            _lastCompletedMapNode = value;
        }
    }

    public static Dictionary<string, TutorialModel> Tutorials
    {
        get
        {
            return _tutorials;
        }
    }

    public static StatFactors StatFactors
    {
        get { return _statFactors; }
        set { _statFactors = value; }

    }
    
    public static Dictionary<string, LevelDetailModel> LevelDetails
    {
        get {
            return _levelDetails;
        }
        set {
            _levelDetails = value;
        }
    }

    public static PartyModel PartyModel
    {
        get;
        set;
    }

	public static CurrencyModel CurrencyModel
	{
		get;
		set;
	}

    public static List<string> UnlockedBuffs
    {
        get;
        set;
    }

    
    public static void AddConversationModel(ConversationModel conversation)
    {
        // Dictionary.Add throws if a conversation with the same id is already stored.
        _conversations.Add(conversation.id, conversation);
    }
    
    public static ConversationModel GetConversationModel(string conversationId)
    {
        if (_conversations.ContainsKey(conversationId))
        {
            return _conversations[conversationId];
        }

        throw new System.Collections.Generic.KeyNotFoundException(string.Format("The conversation could not be found for key {0}.  Has it been loaded?", conversationId));
    }
    
    public static void RemoveConversationData()
    {
        // The dictionary is replaced rather than cleared, so any reference obtained earlier still
        // sees the old entries.
        _conversations = new Dictionary<string, ConversationModel>();
    }

    public static void AddServicesModel(ServicesModel servicesModel)
    {
        _currentServicesModel = servicesModel;
    }

    public static ServicesModel GetServicesModel()
    {
        try
        {
            // The throw inside try is caught just below and rethrown with a message, so callers
            // get a NullReferenceException whenever no model is stored.
            if (_currentServicesModel == null) throw new System.NullReferenceException();
            return _currentServicesModel;
        }
        catch
        {
            throw new System.NullReferenceException("There is no services model stored.");
        }
    }

    public static void RemoveServiceModel()
    {
        _currentServicesModel = null;
    }

    public static void SetNodeCompleted(string nodeId)
    {
        // A repeated node id is ignored, so LastCompletedMapNode and the persisted values change
        // only on a node's first completion.
        if (!_completedMapNodes.Contains(nodeId))
        {
            _completedMapNodes.Add(nodeId);
            LastCompletedMapNode = nodeId;
            PersistanceSystem.PersistData("Last_Level_Completed", nodeId);
            // The whole list is written with a comma separator each time, not just the new id.
            PersistanceSystem.PersistData("Completed_Nodes", _completedMapNodes.ToArray(), ",");
        }
    }

    public static void SetBuffUnlocked(string buffName)
    {
        if (!UnlockedBuffs.Contains(buffName))
        { UnlockedBuffs.Add(buffName); }
    }



    public static void AddWarrior(WarriorModel warriorModel)
    {
        // The name is the key, and a second warrior with the same name is silently ignored, so the
        // first one stays.
        if (!_warriors.ContainsKey(warriorModel.WarriorName))
        {
            _warriors.Add(warriorModel.WarriorName, warriorModel);
        }
    }

    public static WarriorModel GetWarrior(string warriorName)
    {
        if (_warriors.ContainsKey(warriorName))
        {
            return _warriors[warriorName];
        }

        throw new KeyNotFoundException(string.Format("The warrior '{0}' could not be found.  Is it in the Warriors Config file?", warriorName));
    }

    public static void RemoveAllWarriors()
    {
        _warriors.Clear();
    }

    public static void PauseGame()
    {
        // These guards make repeated pause or resume calls no-ops.
        if (IsPaused) return;
        IsPaused = true;
    }

    public static void ResumeGame()
    {
        if (!IsPaused) return;
        IsPaused = false;
    }

    public static bool IsPaused { get; private set; }

    public static void UpdateGameState(GameState state)
    {
        CurrenGameState = state;
    }

    public static float TileSize
    {
        get { return BaseTileSize;  }
    }
}
