/// <summary>
/// One spoken line: the speaker is shown as given, and the text is looked up by localization key.
/// </summary>
public class ConversationLine
{
    public readonly string Speaker;
    public readonly string TextKey;

    public ConversationLine(string speaker, string textKey)
    {
        Speaker = speaker;
        TextKey = textKey;
    }
}
