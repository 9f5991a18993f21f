/*
 * Local notifications. There is no device to hand them to here, so the schedule is kept in memory
 * and each change is logged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NotificationManager
{
    private static readonly Dictionary<int, NotificationDetails> _scheduled = new Dictionary<int, NotificationDetails>();

    public static void Initialize()
    {
        Debug.Log("notifications: kept in memory (no device)");
    }

    public static void CancelUnseenNotifications(List<NotificationDetails> notifications)
    {
        foreach (NotificationDetails notification in notifications)
        {
            if (_scheduled.Remove(notification.Id))
            {
                Debug.Log("cancelled " + notification.Id);
            }
        }
    }

    public static void ScheduleLocalNotification(NotificationDetails notification)
    {
        _scheduled[notification.Id] = notification;
        Debug.Log(string.Format("scheduled {0} in {1}s: {2}", notification.Id, notification.DelaySeconds, notification.Message));
    }
}
