/*
 * Lists email templates by name; None is 0 and so the unset value.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum EmailTemplate
    {
        None,
        Raw,
        WelcomeEmail,
        RegisterEmail,
        ResetPasswordEmail,
        QuoteEmail,
        ReportModel,
        SignUpEmail,
        SignUpDesktop
    }
}
