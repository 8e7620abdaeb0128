/*
 * Rewrites MVC routing for controllers where Implement<GenericController>() is true. The
 * controller name and each action name are snake-cased. An action with no HttpMethodAttribute gets
 * an HTTP method inferred from its name. An action without an attribute route, and whose name
 * differs from the derived name, gets a route template built from that name and its parameters.
 * The controller is renamed before its actions are visited, so list routes read the snake-cased
 * controller name.
 */
using Humanizer;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using System.Linq;

namespace galneTra.Platform.API.Core;

public class ControllersConventions : IControllerModelConvention
{
    /// <summary>
    /// An action name exactly equal to one of these yields an empty route name, so the route comes
    /// from its parameters alone, e.g. "{id?}".
    /// </summary>
    private static readonly HashSet<string> _prefixes =
    [
        "get",
        "post",
        "create",
        "add",
        "insert",
        "set",
        "put",
        "update",
        "delete",
        "remove",
        "patch"
    ];

    /// <summary>
    /// Whole snake-cased action names that route to "/api/" plus the pluralized controller name,
    /// e.g. controller "user" gives "/api/users".
    /// </summary>
    private static readonly HashSet<string> _listPrefixes =
    [
        "all",
        "query",
        "get_all",
        "get_list",
        "list",
        "search"
    ];

    /// <summary>
    /// This set and the ones below are matched against the whole snake-cased action name, so
    /// "create" infers POST but "create_user" matches none and falls back to GET; "update" infers
    /// PATCH.
    /// </summary>
    private static readonly HashSet<string> _postPrefixes =
    [
        "post",
        "create",
        "add",
        "insert",
        "set"
    ];

    private static readonly HashSet<string> _putPrefixes =
    [
        "put"
    ];

    private static readonly HashSet<string> _deletePrefixes =
    [
        "delete",
        "remove"
    ];

    private static readonly HashSet<string> _patchPrefixes =
    [
        "patch",
        "update"
    ];

    private void Apply(ActionModel action)
    {
        // Actions with no selector keep their MVC defaults, including their original action name.
        var selector = action.Selectors.FirstOrDefault();
        if (selector == null)
        {
            return;
        }

        string actionName = action.ActionName.ToSnakeCase();
        action.ActionName = actionName;

        // Only the first method of the first HttpMethodAttribute counts, and when present it wins
        // over name inference.
        var existingRoute = selector.EndpointMetadata.OfType<HttpMethodAttribute>().FirstOrDefault();
        string? existingHttpMethod = existingRoute?.HttpMethods.FirstOrDefault();

        (string inferredHttpMethod, string methodName) = (ApplyMethod(), ApplyName());

        if (existingHttpMethod == null)
        {
            string[] methods = [inferredHttpMethod];
            // The metadata serves endpoint routing and the constraint serves action selection, so
            // both get the same inferred method.
            selector.EndpointMetadata.Add(new HttpMethodMetadata(methods));
            selector.ActionConstraints.Add(new HttpMethodActionConstraint(methods));
        }

        // An existing attribute route is left as it is, but the inferred HTTP method has already
        // been applied above.
        if (actionName.Equals(methodName) || selector.AttributeRouteModel != null)
        {
            return;
        }

        string routeName = methodName.ToSnakeCase();
        routeName = ApplyParameters(action.Parameters, routeName);

        selector.AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(routeName));
        // The action name becomes the full template, e.g. "find/{page}/{id?}".
        action.ActionName = routeName;

        return;

        string ApplyMethod()
        {
            if (existingHttpMethod != null)
            {
                return existingHttpMethod;
            }

            if (_postPrefixes.Contains(actionName))
            {
                return HttpMethods.Post;
            }

            if (_putPrefixes.Contains(actionName))
            {
                return HttpMethods.Put;
            }

            if (_deletePrefixes.Contains(actionName))
            {
                return HttpMethods.Delete;
            }

            if (_patchPrefixes.Contains(actionName))
            {
                return HttpMethods.Patch;
            }

            return HttpMethods.Get;
        }

        // Resolution order is ActionNameAttribute, then an exact verb name (empty), then the CLR
        // method name for anything that is not a list name, and otherwise the collection route.
        string ApplyName()
        {
            var actionNameAttr = action.Attributes.OfType<ActionNameAttribute>().FirstOrDefault();
            if (actionNameAttr != null)
            {
                return actionNameAttr.Name;
            }

            if (_prefixes.Contains(actionName))
            {
                return string.Empty;
            }

            if (!_listPrefixes.Contains(actionName))
            {
                return action.ActionMethod.Name;
            }

            string controllerName = action.Controller.ControllerName.Pluralize();
            
            if (controllerName == action.Controller.ControllerName)
            {
                controllerName += "s";
            }

            return $"/api/{controllerName}";
        }
    }

    /// <summary>
    /// Appends a path segment for each required primitive parameter and an optional segment for
    /// each unattributed Id parameter. The optional ones come last, so no required segment follows
    /// them. Example: "find" with (Id id, int page) gives "find/{page}/{id?}".
    /// </summary>
    private string ApplyParameters(IEnumerable<ParameterModel> parameters, string routeName)
    {
        // An id is taken from the query as before, or from an optional path segment after the others, where the
        // clients (the SDK's To(id)) send it.
        var idSegments = string.Empty;
        foreach (var parameter in parameters)
        {
            var bindingSourceAttribute = parameter.Attributes.OfType<IBindingSourceMetadata>().FirstOrDefault();
            if (bindingSourceAttribute == null && (parameter.ParameterType == typeof(Id) || parameter.ParameterType == typeof(Id?)))
            {
                idSegments += $"/{{{parameter.ParameterName}?}}";
                parameter.BindingInfo ??= new BindingInfo();
                parameter.BindingInfo.BindingSource = BindingSource.ModelBinding;
                continue;
            }

            // Parameters with an explicit binding source keep default binding, as do strings,
            // decimals and other non-primitive types; Nullable is unwrapped first, so int? still
            // counts.
            if (bindingSourceAttribute != null || !(Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType).IsPrimitive)
            {
                continue;
            }

            parameter.BindingInfo ??= new BindingInfo();

            string modelName = parameter.ParameterName.ToSnakeCase();

            // Nullable primitives bind from the query under the snake-cased name, while
            // non-nullable ones become required path segments under their original name.
            if (parameter.ParameterType.IsNullable())
            {
                parameter.BindingInfo.BindingSource = BindingSource.Query;
                parameter.BindingInfo.BinderModelName = modelName;
            }
            else
            {
                parameter.BindingInfo.BindingSource = BindingSource.Path;
                parameter.BindingInfo.BinderModelName = parameter.ParameterName;

                routeName = $"{routeName}{(string.IsNullOrEmpty(routeName) ? string.Empty : "/")}{{{parameter.ParameterName}}}";
            }
        }

        // With an empty route name the leading '/' is trimmed, so the template is just e.g.
        // "{id?}".
        return string.IsNullOrEmpty(routeName) ? idSegments.TrimStart('/') : routeName + idSegments;
    }

    public void Apply(ControllerModel controller)
    {
        if (!controller.ControllerType.Implement<GenericController>())
        {
            return;
        }

        controller.ControllerName = controller.ControllerName.ToSnakeCase();

        foreach (var action in controller.Actions)
        {
            Apply(action);
        }
    }
}
