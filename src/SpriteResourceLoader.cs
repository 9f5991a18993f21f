/*
 * Loads one sprite by folder path and name. It first tries Unity's Resources folder; if that gives
 * nothing, it asks the LoadingScreen to fetch an asset bundle named after the same path and name.
 * Both routes end in OnAssetLoaded, which stores the sprite and fires the completion callback, so
 * GetLoadedSprite only has a value after that callback. Progress reads 1 whenever no bundle
 * request exists.
 */
using UnityEngine;

using System;

/// <summary>
/// A resource loader for a single Sprite.
/// </summary>
public class SpriteResourceLoader : IResourceLoader
{
    // Holds the name of the sprite to load.
    private string _path;
    private string _spriteName;

    // Holds the action to be called when loading is complete.
    private Action _onLoadComplete;

    // Holds the loaded Sprite
    private Sprite _sprite;

    private WWW _www;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpriteResourceLoader"/> class.
    /// </summary>
	/// <param name="spriteName">The name of the sprite to load</param>
    public SpriteResourceLoader(string path, string spriteName)
    {
        _path = path;
        _spriteName = spriteName;
    }

	/// <summary>
	/// Loads the sprite specified in the constructor.
	/// </summary>
	/// <param name="loadingScreen">Mb mono behavior.</param>
	/// <param name="onLoadComplete">On load complete callback.</param>
	public void LoadAsset( Action onLoadComplete, LoadingScreen loadingScreen )
	{
		_onLoadComplete = onLoadComplete;

		// Resources paths use forward slashes and no extension, so path "UI" and name "Icon" give
		// "UI/Icon".
		string sprite = string.Format( "{0}/{1}", _path, _spriteName );

		Sprite spr = Resources.Load( sprite, typeof( Sprite ) ) as Sprite;
		if( spr != null )
		{
			OnAssetLoaded( spr );
		}
		else
		{
            _www = loadingScreen.LoadAssetBundle(string.Format("{0}/{1}", _path, _spriteName), OnAssetBundleLoaded);
		}
	}

    public float GetLoadProgress()
    {
        // A Resources hit never sets _www, so progress is 1 at once.
        return (_www == null) ? 1 : _www.progress;
    }

    public Sprite GetLoadedSprite()
    {
        return _sprite;
    }

	private void OnAssetLoaded(Sprite sprite)
    {
         _sprite = sprite;

        _onLoadComplete();
    }

    private void OnAssetBundleLoaded( AssetBundle assetBundle )
    {
        // Inside the bundle the asset is addressed by its full project path, with the folder part
        // lowercased but the sprite name left as given. A failed download gives no bundle, and no sprite.
        Sprite loadedSprite = assetBundle == null ? null : assetBundle.LoadAsset(string.Format("assets/resources/{0}/{1}", _path.ToLower(), _spriteName), typeof(Sprite)) as Sprite;
        OnAssetLoaded(loadedSprite);
    }
}
