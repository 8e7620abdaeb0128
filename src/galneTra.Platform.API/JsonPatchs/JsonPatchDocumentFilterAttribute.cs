/*
 * Before a PATCH action runs, gives its JSON Patch argument a WritablePropertiesOnlyResolver, so
 * applying the patch goes through that resolver.
 */
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using galneTra.Platform.Standard.Converters;

namespace galneTra.Platform.API.JsonPatchs;

internal class JsonPatchDocumentFilterAttribute : ActionFilterAttribute
{
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        if (context.HttpContext.Request.Method is not "PATCH")
            return;

        // SingleOrDefault throws when an action takes two patch documents; with none, Value is
        // null and fails the check below.
        var model = context.ActionArguments.SingleOrDefault(e => e.Value is IJsonPatchDocument);

        if (model.Value is IJsonPatchDocument document)
            document.ContractResolver = new WritablePropertiesOnlyResolver();
    }
}
