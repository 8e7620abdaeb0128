/*
 * Labels what triggered a notification, from general record changes to student and chat events;
 * Unknown is value 0, the default.
 */
namespace galneTra.Platform.Models.Shared.Enums;

public enum NotifyCause
{
    Unknown,
    OnNotify,
    OnCreated,
    OnEdited,
    OnDeleted,
    OnStudent,
    OnStudentCreated,
    OnStudentEdited,
    OnStudentDeleted,
    OnMessageCreate,
    OnChatSeen,
    OnChatCreate,
    OnChatEdit,
    OnChatDelete,
    NotifyRead,
    Info,
    Warn,
}
