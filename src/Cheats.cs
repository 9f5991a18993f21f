/*
 * Debug console commands for testing. Initialise registers every [CommandHandler] static method of
 * this class with the Opencoding console, which exposes each one as a command taking typed
 * arguments. The commands reach into the static GameModel, BattleModel and SystemModel and into
 * scene objects found by name. Most of them therefore work only in the scene they target: map
 * commands on the map, battle commands during a battle.
 */
using System;
using MiniJSON;
using Opencoding.CommandHandlerSystem;
using Opencoding.Console;
using SchizoWeb;
using SchizoWeb.Unity;
using UnityEngine;

class Cheats
{
	public static void Initialise()
	{
		CommandHandlers.RegisterCommandHandlers(typeof(Cheats));
	}


	[CommandHandler]
	static void CheatTest()
	{
		Debug.Log("You cheated!");
	}

	[CommandHandler]
	static void PlayConversation( string conversationId = "Tutorial1" )
	{
		SystemModel.EventManager.TriggerEvent(new StartConversationEvent(conversationId, () => {}));
	
		// The console is hidden so it does not cover the conversation that has just started.
		DebugConsole.IsVisible = false;
	}

	[CommandHandler]
	static void TestS3Battle( string battleId ) 
	{
		// Downloads the JSON battle config named by battleId from the remote server. On success it
		// parses the config, switches the state to IN_BATTLE and loads the Battle scene.
		var BattleRequest = new JSONServiceRequest(
			url: "http://games-int.example/", 
			file: "WarriorsRPG/unity/battles/" + battleId + ".json", 
			requestType: HttpMethod.Get, 
			shouldContainHeader: false,
			tags: new object[] { "warriors-rpg" }
		);
			
		BattleRequest.SuccessCallback = (obj) => {
			// The response arrives as a decoded object, so it is serialized back to a JSON string
			// for BattleParser.
			string jsonString = Json.Serialize(obj);
			BattleParser parser = new BattleParser();
			parser.ParseBattleConfig(jsonString, String.Empty);
			
			GameModel.UpdateGameState(GameState.IN_BATTLE);
			Application.LoadLevel("Battle");
		};

		BattleRequest.FailureCallback = (error, response) =>  {
			Debug.Log("Service Request Failure: " + error + " || " + response.Body);
		};
		
		BattleRequest.ContentType = "text/plain";
		GameObject.Find("BackendRequestManager").GetComponent<BackendRequestManager>().FireGetRequest(BattleRequest, true);
	}

	[CommandHandler]
	static void LoadS3Warriors( string config )
	{
		var configRequest = new JSONServiceRequest(
			url: "http://games-int.example/", 
			file: "WarriorsRPG/unity/warriors/" + config + ".json",
			requestType: HttpMethod.Get, 
			shouldContainHeader: false,
			tags: new object[] { "warriors-rpg" }
		);
		configRequest.SuccessCallback = obj => {
			string jsonString = Json.Serialize(obj);
			
			// Existing warriors are cleared before parsing, so the loaded config replaces them
			// rather than adding to them.
			GameModel.RemoveAllWarriors();
			
			var config_parser = new WarriorConfigParser();
			config_parser.ParseWarriorConfig(jsonString);
		    Debug.Log(config + " warriors config loaded successfully.");
		};

		configRequest.FailureCallback = (error, response) =>  {
			Debug.Log("Service Request Failure: " + error + " || " + response.Body);
		};
		
		configRequest.ContentType = "text/plain";
		GameObject.Find("BackendRequestManager").GetComponent<BackendRequestManager>().FireGetRequest(configRequest, false);

	}
	
	[CommandHandler]
	static void UnlockAllMapNodes()
	{
		// Every MapArea under the Area1 object gets all its nodes unlocked, and the command only
		// looks for that object in the MetaMap scene.
		if (Application.loadedLevelName == "MetaMap")
        {
            var mapAreas = GameObject.Find ( "Area1" ).GetComponentsInChildren<MapArea>();
            
            foreach( MapArea mapArea in mapAreas )
            {
                mapArea.UnlockAllNodes();
            }

            DebugConsole.IsVisible = false;
        }
        else
        {
            Debug.LogWarning("This cheat can only be performed on the map!");
        }
    }

    [CommandHandler]
    static void TestWaveTrigger( TriggerType type, string battleId, int wave )
    {
		WaveTrigger waveTrigger = new WaveTrigger
		{
			battleId = battleId,
			wave = wave
		};

		// A null callback means nothing is run after the trigger check.
		TriggerSystem.CheckTrigger(waveTrigger, type, null);
    }

	[CommandHandler]
    static void TestMapNodeTrigger( TriggerType type, string node)
    {
		MapNodeTrigger mapNodeTrigger = new MapNodeTrigger
		{
			node = node
		};

		TriggerSystem.CheckTrigger(mapNodeTrigger, type, null);
    }

    [CommandHandler]
    static void DeleteSaveData ( string userId = "" )
    {
        // With a user id only that user's save is removed; without one all saved data is deleted.
        // Either way the app then quits.
        if ( userId != string.Empty )
        {
            PersistanceSystem.DeleteUserSave( userId );
        }
        else
        {
            PersistanceSystem.DeleteAllData();
        }
        Application.Quit();
    }

    [CommandHandler]
    static void LoadSaveFromJSON( string saveJSON )
    {
        PersistanceSystem.DeserializeAndLoadData( saveJSON );
    }

    [CommandHandler]
    static void SetNodeCompleted ( string nodeId )
    {
        GameModel.SetNodeCompleted( nodeId );
        // Rebuilding the map nodes shows the change at once; this needs a MetaMap object in the
        // scene.
        GameObject.Find("MetaMap").GetComponent<MetaMap>().SetupNodes();
    }

    [CommandHandler]
    static void TransitionSnapshot ( MusicPreset snapshot )
    {
        SystemModel.AudioManager.TransitionSnapshot(snapshot);
    }

    [CommandHandler]
    static void OpenUIWindow ( WindowType window )
    {
        SystemModel.WindowManager.OpenWindow( window );
    }

	[CommandHandler]
	static void IncrementCurrency ( int value )
	{
		GameModel.CurrencyModel.IncrementGold(value, "cheat");
	}

	[CommandHandler]
	static void DecrementCurrency ( int value )
	{
		GameModel.CurrencyModel.DecrementGold(value, "cheat");
	}

	[CommandHandler]
	static void DisplayAndroidInfo ()
	{
		Debug.Log ( string.Format ( "Device Size: {0}x{1}", DisplayMetricsAndroid.WidthPixels, DisplayMetricsAndroid.HeightPixels ) );
		Debug.Log ( string.Format ( "Device Density: {0}", DisplayMetricsAndroid.Density ) );
		Debug.Log ( string.Format ( "Device Density DPI: {0}", DisplayMetricsAndroid.DensityDPI ) );
		Debug.Log ( string.Format ( "Device Scaled Density: {0}", DisplayMetricsAndroid.ScaledDensity ) );
		Debug.Log ( string.Format ( "Device XDPI: {0} || YDPI: {1}", DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI ) );
	}

    [CommandHandler]
    static void SkipIntro()
    {
        // Ends the current conversation, then completes the battle node and loads the map.
        SkipConversation();
        SkipBattle();
    }

	[CommandHandler]
	static void SkipConversation ()
    {
	    GameObject.Find ( "ConversationEngine" ).GetComponent<ConversationEngine>().EndConversation();
    }

    [CommandHandler]
    static void SkipBattle()
    {
        // The current battle's node is marked done before the map loads, so the map shows it
        // completed.
        GameModel.SetNodeCompleted(BattleModel.NodeId);
        SystemModel.LoadingScreen.Load( new MapLoadingProfile("skip"), true );
    }

    [CommandHandler]
    static void SkipWave()
    {
		// Simulates the end of the current wave: the ON_WAVE_END trigger for wave CurrentWave + 1
		// is checked, and the normal end-of-wave flow is passed as its callback.
		WaveTrigger waveTrigger = new WaveTrigger
		{
			battleId = BattleModel.BattleId,
			wave = BattleModel.CurrentWave + 1,
		};

		Action triggerCallback = () =>
		{
		    BattleModel.IncrementWave();
		    
		    // The check runs after the increment: with TotalWaves 3, a CurrentWave of 2 becomes 3
		    // and opens the win window, while 1 becomes 2 and a WaveLoadingProfile for 3 is
		    // loaded.
		    if (BattleModel.CurrentWave == BattleModel.TotalWaves)
		    {
		        BattleUtils.CalculateTotalWarriorExperience();
		        SystemModel.WindowManager.OpenWindow(WindowType.BATTLE_WON);
		        GameModel.SetNodeCompleted(BattleModel.NodeId);
		    } 
		    else 
		    {
		       SystemModel.LoadingScreen.Load( new WaveLoadingProfile( BattleModel.CurrentWave + 1, false ), true );
		    }
		};

		TriggerSystem.CheckTrigger(waveTrigger, TriggerType.ON_WAVE_END, triggerCallback);
    }

    [CommandHandler]
    static void SetParty( string warrior1, string warrior2 = "", string warrior3 = "" )
    {
        GameModel.PartyModel.SetParty ( warrior1, warrior2, warrior3 );
    }

    [CommandHandler]
    static void AddBuff( CheatBuff buff )
    {
        // The enum value's name plus "Buff" forms the buff id passed to GenerateBuff, which spawns
        // the buff at the world origin.
        string buffString = buff + "Buff";
        GameObject.Find ( "Canvas" ).GetComponentInChildren<BattleUIView>().GenerateBuff( Vector3.zero, () => {}, buffString );
    }

    [CommandHandler]
    static void UpdateWarrior( string name, int level, int experience )
    {
		var activePartyMembers = GameModel.PartyModel.ActivePartyMembers;
    	foreach(var partyMember in activePartyMembers)
		{
			// Every active member with a matching name is updated; a name that matches no one
			// changes nothing.
			if(partyMember.name != name) continue;
			
			partyMember.currentLevel = level;
			partyMember.experience = experience;
		}
    }

    [CommandHandler]
    static void LogGridState( MatrixType matrixType )
    {
		// The matrix is looked up by the enum's name and printed one row per log line, with 1 for
		// a player tile, 2 for an enemy tile and 0 for an empty or other tile, for example [1, 0,
		// 2, ].
		var matrix = BattleModel.GridController.GridMatrices[matrixType.ToString()];

		for (var row = 0; row < BattleModel.Rows; ++row)
		{
			var rowString = "[";

			for (var column = 0; column < BattleModel.Columns; ++column)
			{
				var tile = matrix[row][column];
				if(tile == null)
				{
					rowString += "0, ";
					continue;
				}
				
				switch (tile.TileType)
				{
					case TileTypeEnum.Player:
						rowString += "1, ";
						break;
					case TileTypeEnum.Enemy:
						rowString += "2, ";
						break;
					default:
						rowString += "0, ";
						break;
				}
			}

			rowString += "]";

			Debug.Log(rowString);
		}
    }

    [CommandHandler]
    static void ShakeCamera(float duration = 1f, float strength = 1f, int vibrato = 3, float randomness = 90f)
    {
	    var shakeSettings = new CameraShakeSettings
	    {
		    duration = duration,
		    strength = strength,
		    vibrato = vibrato,
		    randomness = randomness
	    };

    	CameraUtils.ShakeCamera(shakeSettings);
    }

	[CommandHandler]
	static void UnlockAllBuffs()
	{
		var buffIds = new[]
		{
			"HealthBuff", 
			"AtkBuff", 
			"PoisonBuff", 
			"FreezeBuff", 
			"BombBuff", 
			"DefBuff", 
			"InvincibleBuff", 
			"MoveBuff"
		};
		
		foreach(var id in buffIds)
		{
			// Ids are stored in lowercase, so "HealthBuff" is stored as "healthbuff".
			GameModel.SetBuffUnlocked(id.ToLower());
		}
	}

	[CommandHandler]
	static void TestNotification( int delayInSeconds, string message )
	{
		NotificationManager.ScheduleLocalNotification( new NotificationDetails( 5, delayInSeconds, message ) );
	}
}
