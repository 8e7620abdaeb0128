using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;

namespace galneTra.Communication.Standard.ViewModels.Chats.Forms
{
    /// <summary>
    /// Chat update form; a chat is changed through its messages, so it carries no field of its own.
    /// </summary>
    public record ChatUpdateForm : Model;

    /// <summary>
    /// Chat create form: the membership names the parent entity the chat is opened on.
    /// </summary>
    public record ChatCreateForm : ChatUpdateForm
    {
        public MembershipCreateForm Membership { get; set; }
    }
}

namespace galneTra.Communication.Standard.ViewModels.Chats
{
    public record ChatModel : Forms.ChatCreateForm;
}
