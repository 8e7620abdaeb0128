using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;

using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences;

/// <summary>
/// Represents the account notification/communication preference.
/// </summary>
[SwaggerSchema(Title = "Notification preference model")]
[SwaggerExclude]
public record NotificationPreferenceModel : NotificationPreferenceCreateForm;
