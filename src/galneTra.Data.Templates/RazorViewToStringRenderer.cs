/*
 * Renders a Razor view with its model to an HTML string outside a controller action (CommunicationModule
 * registers it for the e-mail views). Views are found by path ("~/Views/Emails/X.cshtml") or by name.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.Templates;

public class RazorViewToStringRenderer(IServiceProvider serviceProvider)
{
    public async Task<string> RenderViewToStringAsync<TModel>(string viewName, TModel model)
    {
        var viewEngine = serviceProvider.GetRequiredService<IRazorViewEngine>();
        // The action context wraps a blank HttpContext whose RequestServices is the given
        // provider, so the view can resolve services with no real request behind it.
        var actionContext = new ActionContext(new DefaultHttpContext { RequestServices = serviceProvider }, new RouteData(), new ActionDescriptor());

        // GetView takes the name as a path with no executing file; only if that fails does
        // FindView search the engine's view locations for a name.
        var result = viewEngine.GetView(null, viewName, true);
        if (!result.Success)
            result = viewEngine.FindView(actionContext, viewName, true);
        // The message lists the locations from the FindView attempt only.
        if (!result.Success)
            throw new InvalidOperationException($"View {viewName} was not found. Searched: {string.Join(", ", result.SearchedLocations)}");

        await using var writer = new StringWriter();
        // GetRequiredService throws here if no ITempDataProvider is registered.
        var viewContext = new ViewContext(actionContext, result.View,
            new ViewDataDictionary<TModel>(new EmptyModelMetadataProvider(), new ModelStateDictionary()) { Model = model },
            new TempDataDictionary(actionContext.HttpContext, serviceProvider.GetRequiredService<ITempDataProvider>()),
            writer, new HtmlHelperOptions());

        // The view writes its HTML into the StringWriter, which is read only after rendering
        // finishes and before it is disposed.
        await result.View.RenderAsync(viewContext);
        return writer.ToString();
    }
}
