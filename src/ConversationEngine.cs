/*
 * Plays conversations. LoadConversation has the loading screen bring in the background scene;
 * once the screen is gone the first line shows, and each click shows the next. After the last
 * line (or EndConversation) the view closes and ConversationEndedEvent carries the caller's
 * callback. The game is paused while a conversation is on.
 */
using System;
using UnityEngine;

public class ConversationEngine : MonoBehaviour
{
    [SerializeField] private ConversationView conversationView;

    private ConversationModel _conversation;
    private Action _onEnded;
    private int _lineIndex;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadConversation(string conversationId, Action onEnded)
    {
        _conversation = GameModel.GetConversationModel(conversationId);
        _onEnded = onEnded;
        SystemModel.LoadingScreen.Load(new ConversationLoadingProfile(conversationId, _conversation));
    }

    public void SetupConversationView()
    {
        _lineIndex = -1;
        conversationView.Open(ConversationResources.BackgroundSprites[_conversation.BackgroundScene], ShowNextLine);
    }

    public void StartConversation()
    {
        if (_conversation == null)
        {
            return;
        }

        GameModel.PauseGame();
        _lineIndex = -1;
        ShowNextLine();
    }

    private void ShowNextLine()
    {
        if (_conversation == null)
        {
            return;
        }

        _lineIndex++;
        if (_lineIndex >= _conversation.Lines.Count)
        {
            EndConversation();
            return;
        }

        ConversationLine line = _conversation.Lines[_lineIndex];
        conversationView.ShowLine(line.Speaker, LocalizationManager.GetText(line.TextKey));
    }

    public void EndConversation()
    {
        if (_conversation == null)
        {
            return;
        }

        string conversationId = _conversation.id;
        Action onEnded = _onEnded;
        _conversation = null;
        _onEnded = null;

        conversationView.Close();
        GameModel.ResumeGame();
        SystemModel.EventManager.TriggerEvent(new ConversationEndedEvent(conversationId, onEnded));
    }
}
