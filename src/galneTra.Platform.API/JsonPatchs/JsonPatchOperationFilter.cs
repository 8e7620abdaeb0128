/*
 * For actions that take a JSON Patch document, rewrites the Swagger request body. The
 * application/json-patch+json entry gets a schema reference to the patched model and two examples,
 * and every other content type is removed. The model schema is generated first so its properties
 * can be read, following a reference into the SchemaRepository when the generator returns one.
 * Operations without a patch parameter are left unchanged.
 */
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using System.Text.Json.Nodes;

namespace galneTra.Platform.API.JsonPatchs;

internal class JsonPatchOperationFilter : IOperationFilter
{
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        // Only the first parameter passing the Implement check for IJsonPatchDocument is used; any
        // later one is ignored.
        var patchDocument = context.ApiDescription.ActionDescriptor
                                   .Parameters
                                   .FirstOrDefault(e => e.ParameterType.Implement<IJsonPatchDocument>());

        if (patchDocument is null)
            return;

        // The patched model is the first generic argument, e.g. Item for JsonPatchDocument<Item>;
        // First throws for a non-generic patch type.
        var modelType = patchDocument.ParameterType.GenericTypeArguments.First();

        var referenceSchema = context.SchemaGenerator.GenerateSchema(modelType, context.SchemaRepository);

        var resolvedSchema     = referenceSchema;
        var resolvedSchemaName = modelType.Name;

        // A reference carries the schema name in its Id; the full definition is looked up in the
        // repository so its properties can feed the example below, otherwise the type name and the
        // generated schema are used.
        if (referenceSchema is OpenApiSchemaReference reference)
        {
            resolvedSchemaName = reference.Reference.Id!;

            if (context.SchemaRepository.Schemas.TryGetValue(resolvedSchemaName, out var repositoryValue))
                resolvedSchema = repositoryValue;
        }

        // Single throws unless the request body exists and holds exactly one json-patch+json
        // entry.
        var (_, value) = operation.RequestBody!.Content.Single(c => c.Key is "application/json-patch+json");

        value.Schema = new OpenApiSchemaReference(resolvedSchemaName);

        (_, value) = operation.RequestBody.Content.Single(c => c.Key is "application/json-patch+json");

        // Microsoft.OpenApi 2.x leaves Examples null until the first one is set.
        value.Examples ??= new Dictionary<string, IOpenApiExample>();
        // Add throws if an example named "model" is already present.
        value.Examples.Add("model", new OpenApiExample
                                    {
                                        Value = null
                                    });

        (_, value) = operation.RequestBody.Content.Single(c => c.Key is "application/json-patch+json");

        var examples = value.Examples;

        var exampleName = "json-patch";
        var example = new OpenApiExample
                      {
                          Value = new JsonArray
                                  {
                                      new JsonObject
                                      {
                                          // All three operations target the model's first
                                          // property: a schema whose first property is name of
                                          // type string gives path /name with the text of its Type
                                          // as value. With no properties, the path is "/" and the
                                          // value is null.
                                          ["op"]    = JsonValue.Create("add"),
                                          ["value"] = JsonValue.Create(resolvedSchema.Properties.Values.FirstOrDefault()?.Type?.ToString()),
                                          ["path"]  = JsonValue.Create($"/{resolvedSchema.Properties.Keys.FirstOrDefault()}")
                                      },
                                      new JsonObject
                                      {
                                          ["op"]    = JsonValue.Create("replace"),
                                          ["value"] = JsonValue.Create(resolvedSchema.Properties.Values.FirstOrDefault()?.Type?.ToString()),
                                          ["path"]  = JsonValue.Create($"/{resolvedSchema.Properties.Keys.FirstOrDefault()}")
                                      },
                                      new JsonObject
                                      {
                                          ["op"]   = JsonValue.Create("remove"),
                                          ["path"] = JsonValue.Create($"/{resolvedSchema.Properties.Keys.FirstOrDefault()}")
                                      }
                                  }
                      };

        examples.Add(exampleName, example);

        // Afterwards the request body offers json-patch+json alone.
        foreach (var (key, _) in operation.RequestBody.Content.Where(c => c.Key is not "application/json-patch+json"))
            operation.RequestBody.Content.Remove(key);
    }
}
