/*
 * Declares an empty record that adds no members to Standard.Models.Model.
 */
namespace galneTra.Platform.ViewModels.Shared;

public record BackupPolicyModel : Standard.Models.Model
{
}
