/*
 * Read model for an entity attribute, hidden from Swagger, adding nothing to its create form.
 */
namespace galneTra.Platform.ViewModels.Shared.EntityAttributes;

using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;

[SwaggerExclude]
public record EntityAttributeModel : EntityAttributeCreateForm
{
}
