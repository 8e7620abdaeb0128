/*
 * Email model adding the account-confirmation URL to the shared EmailModel fields.
 */
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.Data.Templates.Views.Emails.ConfirmAccount
{
    public record Model : EmailModel
    {
        public string ConfirmEmailUrl { get; set; }
    }
}
