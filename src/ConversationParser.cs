/*
 * Reads a conversation JSON document and registers one ConversationModel with GameModel for each
 * entry in its conversations array. Each entry's lines keep their file order, and each line's
 * speaker and text key become one ConversationLine.
 */
using System.Collections.Generic;
using SimpleJSON;

public class ConversationParser
{
    // {"conversations":[{"id":"Tutorial1","background":"Forest","lines":[{"speaker":"Knight","text":"conv-key"}]}]}
    public void LoadConversationData(string json)
    {
        foreach (JSONNode node in JSON.Parse(json)["conversations"].AsArray)
        {
            var lines = new List<ConversationLine>();
            foreach (JSONNode line in node["lines"].AsArray)
            {
                lines.Add(new ConversationLine(line["speaker"].Value, line["text"].Value));
            }
            GameModel.AddConversationModel(new ConversationModel(node["id"].Value, node["background"].Value, lines));
        }
    }
}
