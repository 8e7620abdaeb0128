/*
 * Registers mappings for chats and messages with their view models and create and update forms,
 * plus a custom mapping from a notification to ActionModel that takes timestamps and id from the
 * notification's operation.
 */
using galneTra.Communication.Standard.Models;
using galneTra.Communication.Standard.ViewModels.Chats;
using galneTra.Communication.Standard.ViewModels.Chats.Forms;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Communication.Standard.ViewModels.Messages.Forms;
using galneTra.Platform.ViewModels.Communication.Notifications;
using Models = galneTra.Platform.Models.Communication;
using Platform = galneTra.Platform.Standard;

namespace galneTra.Communication.Standard.ViewModels;

public class ModelMapper : Platform.Standard.Models.ModelMap
{
    public ModelMapper()
    {
        Map<Chat,
            ChatModel,
            ChatCreateForm,
            ChatUpdateForm>();

        Map<Message,
            MessageModel,
            MessageCreateForm,
            MessageUpdateForm>();

        Map<Platform.Models.Communication.Notification, ActionModel>((map) =>
        {
            // A missing read time, or one earlier than the operation's last edit, maps to null:
            // read at t=5 and edited at t=8 gives null, so the edited operation shows as unread
            // again.
            map.ForMember(e => e.ReadOn, e => e.MapFrom(v => v.ReadOn >= v.Operation.EditedOn ? v.ReadOn : null));
            map.ForMember(e => e.EditedOn, e => e.MapFrom(v => v.Operation.EditedOn));
            map.ForMember(e => e.CreatedOn, e => e.MapFrom(v => v.Operation.CreatedOn));
            // The model's Id is the operation's id, not the notification's.
            map.ForMember(e => e.Id, e => e.MapFrom(v => v.OperationId));
        });
    }
}
