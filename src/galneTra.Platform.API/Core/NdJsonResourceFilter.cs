/*
 * For controller actions whose declared return type is directly IAsyncEnumerable<T>, not wrapped
 * in Task or ActionResult, overwrites the request's Accept header with application/x-ndjson before
 * the action runs, so content negotiation sees that media type.
 */
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;

namespace galneTra.Platform.API.Core;

internal class NdJsonResourceFilter : IAsyncActionFilter
{
    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        if (context.ActionDescriptor is ControllerActionDescriptor cad && 
            cad.MethodInfo.ReturnType.IsGenericType &&
            cad.MethodInfo.ReturnType.GetGenericTypeDefinition() == typeof(IAsyncEnumerable<>))
        {
            context.HttpContext.Request.Headers.Accept = "application/x-ndjson";
        }

        await next();
    }
}
