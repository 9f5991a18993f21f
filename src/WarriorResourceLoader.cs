/*
 * Preloads a list of warrior characters one at a time, storing each prefab in the shared
 * BattleModel.BattleResources and parsing each character's JSON config. LoadNextCharacter always
 * works on the head of the list. It skips names that are already cached, loads from Resources when
 * it can, and otherwise requests an asset bundle whose callback stores the bundle before handing
 * off to OnWarriorLoaded. OnWarriorLoaded removes the head and calls LoadNextCharacter again, and
 * the completion callback fires once the list is empty. The list passed to the constructor is
 * consumed in place.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// A loader that can be used to preload an entire level's worth of characters. Does NOT flow on like the other infinite
/// style loaders. One and done!
/// </summary>
public class WarriorResourceLoader : IResourceLoader
{
	// Holds the list of character names to be loaded.
	private List<string> _characterNames;

	// Holds the number of items to load.
	private int _itemsToLoad;

	// Holds the number of items that have already been loaded.
	private int _itemsLoaded;

	// Holds the progress per item for loading
	private float _progressPerItem;

	// Holds the delegate for when loading is complete.
	private Action _onLoadComplete;

	// Holds the reference to the background loading asset bundle
	private LoadingScreen _loadingScreen;

	// Holds the reference to the WWW request for the asset being loaded.
	private WWW _www;

	/// <summary>
	/// Initializes a new instance of the <see cref="WarriorResourceLoader"/> class.
	/// </summary>
	/// <param name="characterNames">The list of characters to preload</param>
	public WarriorResourceLoader(List<string> characterNames)
	{
		_characterNames = characterNames;
		// The total is fixed here, so names removed later still count toward progress through
		// _itemsLoaded.
		_itemsToLoad = _characterNames.Count;
		// With 4 names, each item is worth 0.25 of the bar.
		_progressPerItem = 1.0f / _itemsToLoad;
	}

	/// <summary>
	/// Loads all characters specified in the constructor.
	/// </summary>
	/// <param name="loadingScreen">Mb mono behavior.</param>
	/// <param name="onLoadComplete">On load complete callback.</param>
	public void LoadAsset(Action onLoadComplete, LoadingScreen loadingScreen)
	{
		_onLoadComplete = onLoadComplete;
		_loadingScreen = loadingScreen;

		LoadNextCharacter();
	}

	private void LoadNextCharacter()
	{
		if (_characterNames.Count == 0)
		{
			_onLoadComplete();
		}
		else
		{
			// Names already in the prefab cache are dropped and counted as loaded, so a repeated
			// name, or a character cached earlier, is not loaded twice.
			if ((BattleModel.BattleResources.warriorPrefabs != null) &&
				(BattleModel.BattleResources.warriorPrefabs.ContainsKey( _characterNames[ 0 ] )))
			{
				_characterNames.RemoveAt( 0 );
				_itemsLoaded++;
				LoadNextCharacter();
                return;
			}

			// The prefab and the config share the character name under different Resources
			// folders.
			GameObject prefab = Resources.Load( string.Format("Prefabs/Warriors/{0}", _characterNames[0]), typeof( GameObject ) ) as GameObject;
            TextAsset warriorConfig = Resources.Load(string.Format("WarriorConfig/{0}", _characterNames[ 0 ]), typeof(TextAsset)) as TextAsset;

			if (prefab != null)
			{
                OnWarriorLoaded(prefab, warriorConfig);
			}
			else
			{
                // Bundle names are lowercased under "Warriors/", so "Knight" requests
                // "Warriors/knight".
                _www = _loadingScreen.LoadAssetBundle(string.Format("Warriors/{0}", _characterNames[0].ToLower()), OnCharacterBundleLoaded);
			}
		}
	}

	public float GetLoadProgress()
	{
        // Completed items plus the share of the current bundle request. With 4 items, 2 done and a
        // bundle at 0.5, this gives 0.5 + 0.125 = 0.625.
        return (_itemsLoaded * _progressPerItem) + (_www == null? 0f : _www.progress * _progressPerItem);
	}

	private void OnWarriorLoaded(GameObject warriorPrefab, TextAsset warriorConfig)
	{
		// The resources are copied to a local, changed and assigned back, so the change takes
		// effect whether BattleResources is a struct or a class.
		BattleResources tempResources = BattleModel.BattleResources;
		if (tempResources.warriorPrefabs == null)
		{
			tempResources.warriorPrefabs = new Dictionary<string, GameObject>();
		}
		// Add throws on a duplicate key; the cache check in LoadNextCharacter keeps an already
		// cached head name from reaching here.
		tempResources.warriorPrefabs.Add( _characterNames[ 0 ], warriorPrefab );
		BattleModel.BattleResources = tempResources;

		// The removal has to come after the Add, which reads the head name.
		_characterNames.RemoveAt( 0 );
		_itemsLoaded++;

        // Parse the warrior config and throw it in the list.
        WarriorConfigParser warriorParser = new WarriorConfigParser();
        warriorParser.ParseWarriorConfig(warriorConfig.text);

        // The next character is started from this callback, so a bundle load continues the chain
        // asynchronously rather than in a loop.
        LoadNextCharacter();
	}

	private void OnCharacterBundleLoaded( AssetBundle assetBundle )
	{
		string warrior = _characterNames[ 0 ];
		// Cleared so that the finished request's share is not added on top of the count.
		_www = null;

		BattleResources tempResources = BattleModel.BattleResources;
		if (tempResources.assetBundles == null)
		{
			tempResources.assetBundles = new Dictionary<string, AssetBundle>();
		}
		// The bundle is kept under the name as given in the list; assigning through the indexer
		// overwrites any earlier bundle stored under that name.
		tempResources.assetBundles[ warrior ] = assetBundle;
		BattleModel.BattleResources = tempResources;

		// Bundle asset paths are lowercased project paths, but the warrior name is inserted
		// unchanged, so its casing must match the bundle's.
		GameObject loadedPrefab = assetBundle.LoadAsset( string.Format( "assets/resources/prefabs/warriors/{0}.prefab", warrior ), typeof( GameObject ) ) as GameObject;
        TextAsset loadedWarriorConfig = assetBundle.LoadAsset(string.Format("assets/resources/warriorconfig/{0}.json", warrior), typeof(TextAsset)) as TextAsset;

        OnWarriorLoaded(loadedPrefab, loadedWarriorConfig);
	}
}
