/*
 * Local notifications (a device): one notification as NotificationManager schedules it.
 */
public class NotificationDetails
{
    public readonly int Id;
    public readonly int DelaySeconds;
    public readonly string Message;

    public NotificationDetails(int id, int delaySeconds, string message)
    {
        Id = id;
        DelaySeconds = delaySeconds;
        Message = message;
    }
}
