/*
 * Record grouping a name, description, entity kind and identifier, and a collection of permission
 * models.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using Swashbuckle.AspNetCore.Annotations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Privileges;

namespace galneTra.Platform.ViewModels.Security.Accounts;

public record ModuleSpace : Model, IHaveName, IHaveDescription
{
    /// <summary>
    /// JsonIgnore and SwaggerIgnore hide the inherited Id from JSON in both directions and from the
    /// generated API schema.
    /// </summary>
    [JsonIgnore]
    [SwaggerIgnore]
    public override Id Id
    {
        get;
        set => field = value;
    }

    public string? Name
    {
        get;
        set => field = value;
    }

    public string? Description
    {
        get;
        set => field = value;
    }

    public EntityKind? EntityName
    {
        get;
        set => field = value;
    }

    public EntityKind? Entity
    {
        get;
        set => field = value;
    }

    public Id? EntityId
    {
        get;
        set => field = value;
    }

    /// <summary>
    /// The collection raises its own change events when permissions are added or removed; replacing
    /// it is a plain field assignment.
    /// </summary>
    public ObservableCollection<PermissionModel>? Permissions
    {
        get;
        set => field = value;
    }
}
