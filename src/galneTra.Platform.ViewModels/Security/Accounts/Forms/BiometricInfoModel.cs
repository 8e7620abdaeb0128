
/*
 * Adds no members to BiometricInfoCreateForm, reusing its shape as a separate record type.
 */
namespace galneTra.Platform.ViewModels.Security.Accounts.Forms
{
    public record BiometricInfoModel : BiometricInfoCreateForm
    {

    }
}
