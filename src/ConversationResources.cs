using System.Collections.Generic;
using UnityEngine;

public static class ConversationResources
{
    // A conversation with no background scene has nothing to load: its entry is there from the start.
    public static readonly Dictionary<string, Sprite> BackgroundSprites = new Dictionary<string, Sprite> { { string.Empty, null } };
}
