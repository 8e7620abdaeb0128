using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Security.Accounts;

namespace galneTra.Communication.Standard.ViewModels.Messages.Forms
{
    public record MessageUpdateForm : Model
    {
        public string Text { get; set; }
    }

    public record MessageCreateForm : MessageUpdateForm
    {
        public Id ChatId { get; set; }
    }
}

namespace galneTra.Communication.Standard.ViewModels.Messages
{
    /// <summary>
    /// A chat message as shown: the create fields and the account that wrote it.
    /// </summary>
    public record MessageModel : Forms.MessageCreateForm
    {
        public AccountModel Owner { get; set; }
    }
}
