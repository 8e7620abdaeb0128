namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Excludes the decorated type from Swagger/OpenAPI schema generation.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SwaggerExcludeAttribute : Attribute { }
