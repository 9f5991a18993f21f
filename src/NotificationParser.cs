/*
 * Turns the "notifications" array of a JSON text into NotificationDetails, one per entry in array
 * order, built from its id, delay and message.
 */
using System.Collections.Generic;
using SimpleJSON;

public static class NotificationParser
{
    // {"notifications":[{"id":1,"delay":86400,"message":"..."}]}
    public static List<NotificationDetails> Parse(string json)
    {
        var list = new List<NotificationDetails>();
        foreach (JSONNode node in JSON.Parse(json)["notifications"].AsArray)
        {
            list.Add(new NotificationDetails(node["id"].AsInt, node["delay"].AsInt, node["message"].Value));
        }
        return list;
    }
}
