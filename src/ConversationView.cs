/*
 * The conversation screen: the background scene, the speaker and the line. A click anywhere on it
 * asks for the next line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConversationView : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] private Text speakerText;
    [SerializeField] private Text lineText;
    [SerializeField] private Button nextButton;

    public void Open(Sprite backgroundSprite, Action onNext)
    {
        background.sprite = backgroundSprite;
        speakerText.text = string.Empty;
        lineText.text = string.Empty;
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(() => onNext());
        gameObject.SetActive(true);
    }

    public void ShowLine(string speaker, string line)
    {
        speakerText.text = speaker;
        lineText.text = line;
    }

    public void Close()
    {
        nextButton.onClick.RemoveAllListeners();
        gameObject.SetActive(false);
    }
}
