/*
 * A parsed conversation: its id, its background scene (the key into ConversationResources sprites)
 * and the lines the engine shows in order.
 */
using System.Collections.Generic;

public class ConversationModel
{
    public readonly string id;
    public readonly List<ConversationLine> Lines;

    public ConversationModel(string id, string backgroundScene, List<ConversationLine> lines)
    {
        this.id = id;
        BackgroundScene = backgroundScene;
        Lines = lines;
    }

    public string BackgroundScene { get; private set; }
}
