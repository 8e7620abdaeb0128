/*
 * Adds a default 400 response, with an application/problem+json body described by the schema
 * generated for Error, to each Swagger operation that does not already have one. The Error schema
 * is generated through the document's SchemaRepository, which every operation in the document
 * shares.
 */
using galneTra.Platform.Standard.Models;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace galneTra.Platform.API.JsonPatchs;

internal class ErrorOperationFilter : IOperationFilter
{
    public void Apply(OpenApiOperation        operation
                    , OperationFilterContext context)
    {
        // The schema is generated on every call, even when TryAdd below finds an existing 400
        // response and discards the new one.
        var schema = context.SchemaGenerator.GenerateSchema(typeof(Error), context.SchemaRepository);

        // An operation that already documents a "400" response (e.g. from ProducesResponseType) keeps it.
        operation.Responses.TryAdd("400",
                                new OpenApiResponse
                                {
                                    Description =
                                        "Unexpected error occurred",
                                    Content =
                                        new Dictionary<string, OpenApiMediaType>
                                        {
                                            {
                                                "application/problem+json",
                                                new OpenApiMediaType
                                                {
                                                    Schema = schema
                                                }
                                            }
                                        }
                                });
    }
}
