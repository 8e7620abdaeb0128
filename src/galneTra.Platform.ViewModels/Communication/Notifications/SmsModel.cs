using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.Notifications;

/// <summary>
/// Represents a bot that responsible for texting people an important information.
/// </summary>
[SwaggerSchema(Title = "SMS model")]
public record SmsModel
{

}
