/*
 * Create form for entity attributes, identical in members to the update form.
 */
namespace galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;

public record EntityAttributeCreateForm : EntityAttributeUpdateForm
{
}
