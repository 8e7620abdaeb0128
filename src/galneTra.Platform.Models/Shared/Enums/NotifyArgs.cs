/*
 * Event data for a notification. It carries the cause, the notification id, and optionally an item
 * path and the sender's id, plus unread counts for notifications and messages.
 */
namespace galneTra.Platform.Models.Shared.Enums;

public class NotifyArgs : EventArgs
{
    public NotifyArgs()
    {
    }
    /// <summary>
    /// Sets NotifiesCount to zero, which is the same as its default.
    /// </summary>
    public NotifyArgs(NotifyCause cause, long notifyId)
    {
        NotifyCause = cause;
        NotifiesCount = 0;
        NotifyId = notifyId;
    }

    /// <summary>
    /// Leaves NotifiesCount and MessagesCount at zero. No constructor sets MessagesCount.
    /// </summary>
    public NotifyArgs(NotifyCause notifyCause, long notifyId, long itemPath, long senderId)
    {
        this.NotifyCause = notifyCause;
        this.NotifyId = notifyId;
        this.ItemPath = itemPath;
        this.SenderId = senderId;
    }
    public NotifyCause NotifyCause { get; set; }
    public int NotifiesCount { get; set; }
    public int MessagesCount { get; set; }
    public long NotifyId { get; set; }
    public long ItemPath { get; set; }
    public long SenderId { get; set; }
}
