/*
 * For Swagger operations whose method carries AuthorizeAttribute, including inherited ones, adds
 * 401 and 403 responses and an oauth2 security requirement listing the distinct policy names;
 * attributes on the controller type are not read.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using galneTra.Platform.Standard;
using System.Linq;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.API.Core;

public class SecurityRequirementsOperationFilter : IOperationFilter
{
    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        var policies = context.MethodInfo.GetCustomAttributes(true)
            .OfType<AuthorizeAttribute>()
            .Select(attr => attr.Policy)
            .Distinct()
            .ToList();

        if (!policies.Any())
        {
            return;
        }

        operation.Responses.Add("401", new OpenApiResponse { Description = Lang.Unauthorized });
        operation.Responses.Add("403", new OpenApiResponse { Description = Lang.Forbidden });

        var authScheme = new OpenApiSecuritySchemeReference("oauth2");

        operation.Security =
        [
            new OpenApiSecurityRequirement
            {
                // A bare [Authorize] has a null policy, which still triggers the requirement but
                // is dropped here, giving an empty scope list.
                [authScheme] = policies.OfType<string>().ToList()
            }
        ];
    }
}
