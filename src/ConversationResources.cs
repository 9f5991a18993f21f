/*
 * Maps background scene names to the sprites shown when a conversation view opens.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ConversationResources
{
    public static readonly Dictionary<string, Sprite> BackgroundSprites = new Dictionary<string, Sprite>();
}
