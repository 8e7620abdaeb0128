using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.ServiceProviders;

/// <summary>
/// Represents the definition of an email service provider.
/// </summary>
[SwaggerSchema(Title = "Email service provider's model", Required = new[] { nameof(Name), nameof(IsEnabled), nameof(Rating) })]
public record EmailServiceProviderModel : EmailServiceProviderCreateFrom;
