/*
 * Replaces the schema of each type in the default load context marked with SwaggerExcludeAttribute
 * by an empty object schema, keeping the component key so references still resolve while the
 * members are hidden.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace galneTra.Platform.API.Core;

public class SwaggerExcludeModelFilter : IDocumentFilter
{
    public void Apply(OpenApiDocument swaggerDoc, DocumentFilterContext context)
    {
        var toRemove = System.Runtime.Loader.AssemblyLoadContext.Default
            .GetTypesWithAttribute<SwaggerExcludeAttribute>();

        foreach (var type in toRemove
                     .Where(type => context.SchemaRepository.TryLookupByType(type, out _) &&
                                    swaggerDoc.Components.Schemas.ContainsKey(type.Name)))
        {
            swaggerDoc.Components.Schemas.Remove(type.Name);
            swaggerDoc.Components.Schemas.Add(type.Name, new OpenApiSchema { Type = JsonSchemaType.Object });
        }
    }
}
