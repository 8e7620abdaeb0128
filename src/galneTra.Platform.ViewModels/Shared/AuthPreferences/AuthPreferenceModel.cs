/*
 * Exposes the auth preference create form, unchanged, as its model.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
namespace galneTra.Platform.ViewModels.Shared.AuthPreferences;

[SwaggerExclude]
public record AuthPreferenceModel : Forms.AuthPreferenceCreateForm;
