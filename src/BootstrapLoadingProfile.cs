/*
 * Runs startup as a queue of steps (identity sign-in, OBB check, config parsing, notifications).
 * When a step finishes it calls ProcessNextItemInSequence, which drops the head of the queue and
 * invokes the new head. After the last step, it either loads a debug target described by
 * Resources/Debug/Bootstrap or loads the MetaMap scene. Progress counts finished steps out of the
 * queue length plus one slot for that final scene load, and the current resource loader adds its
 * fraction of one slot.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;
using UnityEngine;

public class BootstrapLoadingProfile : ILoadingProfile
{
    private LoadingScreen _loadingScreen;
    private Action _onLoadComplete;

    private IResourceLoader _resourceLoader;

    private int _itemsLoaded;
    private int _itemsToLoad;
    private float _progressPerItem;

    /// <summary>
    /// The head of this list is always the step that is currently running.
    /// </summary>
    private List<Action> _bootstrapSequence = new List<Action>();

    public BootstrapLoadingProfile() { }

    public bool RequiresLoadingScreen()
    {
        return true;
    }

    public void BeginLoad(LoadingScreen loadingScreen, Action onLoadComplete)
    {
        _onLoadComplete = onLoadComplete;
        _loadingScreen = loadingScreen;

        // Steps run strictly in this order, and each one starts only after the previous one calls
        // ProcessNextItemInSequence.
        _bootstrapSequence.Add(ConnectToIdentity);
        _bootstrapSequence.Add(DownloadObb);
        _bootstrapSequence.Add(LoadConfigData);
        _bootstrapSequence.Add(SetupNotifications);

        // Adds one slot for the final scene load: four steps give 5 slots of 0.2 each.
        _itemsToLoad = _bootstrapSequence.Count + 1;
        _progressPerItem = 1f / _itemsToLoad;

        // Only the head is started; it is removed once it finishes, not before.
        _bootstrapSequence[0].Invoke();
    }

    public float GetLoadingProgress()
    {
        // _resourceLoader keeps the OBB loader, at progress 1, until a scene load replaces it. So
        // after three steps, progress is 3/5 + 1*0.2 = 0.8.
        return ((float)_itemsLoaded / _itemsToLoad) + (_resourceLoader == null ? 0 : (_resourceLoader.GetLoadProgress() * _progressPerItem));
    }

    public void OnLoadingScreenRemoved()
    {
    }

    public string GetLoadingTargetId()
    {
        return "bootstrap";
    }

    /// <summary>
    /// Must be called exactly once per step, because each call both counts a step and removes the
    /// head of the queue.
    /// </summary>
    private void ProcessNextItemInSequence()
    {
        _itemsLoaded++;

        _bootstrapSequence.RemoveAt(0);

        if (_bootstrapSequence.Count > 0)
        {
            _bootstrapSequence[0].Invoke();
        }
        else
        {
            OnBootstrapSequenceComplete();
        }
    }

    private void ConnectToIdentity()
    {
        GameObject identityService = new GameObject("IdentityService");
        // The sequence continues whether or not sign-in succeeded; the success flag is ignored.
        identityService.AddComponent<IdentityService>().ConnectToIdentity((bool success) =>
        {
            ProcessNextItemInSequence();
        });
    }

    private void DownloadObb()
    {
        _resourceLoader = new ObbResourceLoader();
        _resourceLoader.LoadAsset(ProcessNextItemInSequence, _loadingScreen);
    }

    /// <summary>
    /// Parses bundled text assets synchronously. If an asset is missing, the cast yields null and
    /// reading .text throws, so the sequence stops here.
    /// </summary>
    private void LoadConfigData()
    {
        TextAsset statFactors = Resources.Load("StatFactors") as TextAsset;
        new StatFactorsParser().ParseConfig(statFactors.text);

        TextAsset conversationData = Resources.Load("Conversations") as TextAsset;
        new ConversationParser().LoadConversationData(conversationData.text);

        TextAsset triggers = Resources.Load("EventTriggers") as TextAsset;
        TriggerParser.LoadTriggerData(triggers.text);

        TextAsset tutorialData = Resources.Load("Tutorials") as TextAsset;
        TutorialParser.LoadTutorialData(tutorialData.text);

        LevelDetailParser.Parse();

        LocalizationManager.LoadConversationText();

        ProcessNextItemInSequence();
    }

    private void SetupNotifications()
    {
        NotificationManager.Initialize();

        TextAsset notifications = Resources.Load("Notifications") as TextAsset;
        List<NotificationDetails> notificationDetails = NotificationParser.Parse(notifications.text);
        // Cancelling runs before the schedule loop, and both use the same parsed list.
        NotificationManager.CancelUnseenNotifications(notificationDetails);

        foreach (NotificationDetails notification in notificationDetails)
        {
            NotificationManager.ScheduleLocalNotification(notification);
        }

        ProcessNextItemInSequence();
    }

    private void OnBootstrapSequenceComplete()
    {
        // The presence of this debug asset alone switches startup into test mode.
        TextAsset testData = Resources.Load("Debug/Bootstrap") as TextAsset;

        if (testData != null)
        {
            LoadInTestMode(testData.text);
        }
        else
        {
            const string LOAD_SCENE = "MetaMap";
            LoadIntoScene(LOAD_SCENE);
        }
    }

    private void LoadInTestMode(string testData)
    {
        JSONNode testJSON = JSON.Parse(testData);

        // The conversation case only raises the count and never calls _onLoadComplete, so
        // completion comes from LoadingScreen.Update once the shown progress reaches 1.
        // Unrecognised mode values start nothing.
        switch (testJSON["mode"].Value)
        {
            case "conversation":
                _itemsLoaded++;
                GameObject.Find("ConversationEngine").GetComponent<ConversationEngine>().LoadConversation(testJSON["id"].Value, null);
                break;
            case "battle":
                LoadIntoScene("Battle");
                break;
        }

        // Deletes the debug file by its project-relative path after dispatching, whichever mode
        // ran.
        File.Delete("Assets/Resources/Debug/Bootstrap.json");
    }

    /// <summary>
    /// Fills the final slot; setting _resourceLoader lets GetLoadingProgress follow the scene load.
    /// </summary>
    private void LoadIntoScene(string sceneName)
    {
        _resourceLoader = new SceneResourceLoader(sceneName);

        _resourceLoader.LoadAsset(() =>
        {
            _itemsLoaded++;
            _onLoadComplete.Invoke();
        }, _loadingScreen);
    }
}
