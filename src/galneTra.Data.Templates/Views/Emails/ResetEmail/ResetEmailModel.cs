/*
 * Email model adding the reset link to the shared EmailModel fields.
 */
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.Data.Templates.Views.Emails.ResetEmail
{
    public record ResetEmailModel : EmailModel
    {
        public string Link { get; set; }
    }
}
