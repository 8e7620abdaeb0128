using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Standard.Models;

using Swashbuckle.AspNetCore.Annotations;

using ValidationMessageResources = galneTra.Platform.ViewModels.Resources.ValidationMessages;

namespace galneTra.Platform.ViewModels.Communication.FeedBacks;

/// <summary>
/// Represents the body for an update request of a feedback.
/// </summary>
[SwaggerSchema(Title = "Feedback's update form")]
public record FeedBackUpdateForm : Model
{

}
