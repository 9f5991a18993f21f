/*
 * Loads a conversation's background sprite, caches it in ConversationResources.BackgroundSprites
 * keyed by scene name so later visits skip the load, then sets up the conversation view and
 * signals completion. Starting the conversation and firing the area-visited event wait until the
 * loading screen is removed.
 */
using System;
using UnityEngine;

public class ConversationLoadingProfile : ILoadingProfile
{
    private string _conversationId;
    private string _sceneToLoad;

    private LoadingScreen _loadingScreen;
    private Action _onLoadComplete;

    private int _itemsToLoad;
    private int _itemsLoaded;
    private float _progressPerItem;

    private IResourceLoader _itemLoading;

    public ConversationLoadingProfile(string conversationId, ConversationModel conversationModel)
    {
        _conversationId = conversationId;
        _sceneToLoad = conversationModel.BackgroundScene;

        // The only item is the background sprite, so _progressPerItem becomes 1.
        _itemsToLoad = 1;
        _itemsLoaded = 0;

        _progressPerItem = 1f / _itemsToLoad;
    }

    #region ILoadingProfile implementation

    public bool RequiresLoadingScreen()
    {
        return true;
    }

    public float GetLoadingProgress()
    {
        // _itemLoading is null when the sprite was cached, the load hasn't started or it has
        // finished, so progress is just 0 or 1.
        if (_itemLoading != null)
        {
            return (_progressPerItem * _itemsLoaded) + ((_itemLoading.GetLoadProgress()) * _progressPerItem);
        }

        return (_progressPerItem * _itemsLoaded);
    }

    public void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete)
    {
        _loadingScreen = loadingScreen;
        _onLoadComplete = onLoadComplete;
        
        LoadScene();
    }

    public void OnLoadingScreenRemoved()
    {
        ConversationEngine conversationEngine = GameObject.Find("ConversationEngine").GetComponent<ConversationEngine>();
        conversationEngine.StartConversation();

        // An empty scene name fires no area-visited event.
        if (_sceneToLoad != string.Empty)
        {
            AppEvents.FireAreaVisitedEvent("conversation-" + _sceneToLoad);
        }
    }

    public string GetLoadingTargetId()
    {
        return "conversation-" + _conversationId;
    }

    #endregion

    #region Internal Methods

    private void LoadScene()
    {
        // A cached sprite completes synchronously, inside BeginLoad itself.
        if (ConversationResources.BackgroundSprites.ContainsKey(_sceneToLoad))
        {
            OnSceneLoaded();
        }
        else
        {
            _itemLoading = new SpriteResourceLoader("ConversationScenes", _sceneToLoad);

            _itemLoading.LoadAsset(() =>
            {
                // The sprite is cached only after its load completes; the key was absent when
                // checked above.
                ConversationResources.BackgroundSprites.Add(_sceneToLoad, ((SpriteResourceLoader)_itemLoading).GetLoadedSprite());

                OnSceneLoaded();
            }, _loadingScreen);
        }
    }

    /// <summary>
    /// Both the cached path and the loaded path end here, so the count, view setup and completion
    /// happen once per load.
    /// </summary>
    private void OnSceneLoaded()
    {
        _itemsLoaded++;
        // Cleared so that the finished sprite's fraction is not added on top of the count.
        _itemLoading = null;
        
        ConversationEngine conversationEngine = GameObject.Find("ConversationEngine").GetComponent<ConversationEngine>();
        conversationEngine.SetupConversationView();
        _onLoadComplete.Invoke();
    }
    #endregion
}
