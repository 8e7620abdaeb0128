/*
 * Describes one entity type for the platform: its CLR type, optional model and form types, kind,
 * parent kind and permission scope. It also holds asynchronous delegates that look up an entity's
 * organization, campaign, zone, parent and owner ids against a DbContext, either from an entity
 * instance or from an id. Create fills in the type metadata directly, while For returns a generic
 * builder. The constructor sets two defaults: a description built from the display name, and a
 * membership lookup that goes through the Organization definition.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Security.Definition;

namespace galneTra.Platform.Standard.Models.Entities;

public class EntityDefinition
{
    /// <summary>
    /// Uses the PropertyName extension result first and falls back to the CLR type name; it is null
    /// when Type is unset.
    /// </summary>
    public string? Name => Type?.PropertyName() ?? Type?.Name;
    public string? Description => Type?.GetDescription();
    
    public string? Icon { get; set; }
    
    public Type? Type { get; set; }
    
    public Type? TypeModel { get; set; }
    
    public Type? TypeCreateForm { get; set; }
    
    public Type? TypeUpdateForm { get; set; }

    public EntityKind Kind { get; set; }
    
    public EntityKind? Parent { get; set; }

    public PermissionScope? Scope { get; set; }
    
    public Action<ModelBuilder>? SchemaBuilder { get; set; }
    /// <summary>
    /// Delegates with internal setters can be assigned only from code in this assembly, while the
    /// owner and describe delegates are public. A null delegate means that lookup is not available
    /// for this kind, and the default membership lookup returns null in that case.
    /// </summary>
    public Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? GetOrganization { get; internal set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetOrganizationById { get; internal set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetOrganizationMembershipId { get; internal set; }
    public Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? GetCampaign { get; internal set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetCampaignById { get; internal set; }
    public Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? GetZone { get; internal set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetZoneById { get; internal set; }
    public Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? GetParent { get; internal set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetParentById { get; internal set; }
    public Func<IRootEntity, DbContext, CancellationToken, Task<long?>>? GetOwner { get; set; }
    public Func<long?, DbContext, CancellationToken, Task<long?>>? GetOwnerById { get; set; }
    public Func<IRootEntity, DbContext, CancellationToken, Task<(String Name, String Description)>>? Describe { get; set; }
    public Func<long?, DbContext, CancellationToken, Task<(String Name, String Description)>>? DescribeById { get; set; }

    public EntityDefinition()
    {
        // Default description: the display name with an empty description text, so Describe is set
        // on every new definition until it is reassigned.
        Describe = (_, _, _) =>
            Task.FromResult<(String Name, String Description)>((Name, String.Empty));
        // Two-step lookup: find this entity's organization id, then ask the Organization
        // definition for the membership id of that organization. A missing delegate or an empty
        // organization id ends with null rather than an exception.
        GetOrganizationMembershipId =
            async (entityId, context, token) =>
            {
                if (GetOrganizationById is null) return null;

                var organizationId = await GetOrganizationById(entityId, context, token);
                if (organizationId.IsEmpty()) return null;

                // Looks up the definition registered under the name Organization through
                // EntityKind.Get.
                var organization = EntityKind.Get("Organization");
                if (organization.GetOrganizationMembershipId is null) return null;

                return await organization.GetOrganizationMembershipId(organizationId, context, token);
            };
    }
    
    public static EntityDefinitionBuilder<TEntity> For<TEntity>() where TEntity : class, IHaveId, new()
    {
        return new EntityDefinitionBuilder<TEntity>();
    }

    /// <summary>
    /// Builds a definition from types alone, so only the constructor defaults are set among the
    /// delegates. Kind and Parent come from the Kind extension, and Parent stays null when no
    /// parent type is passed.
    /// </summary>
    public static EntityDefinition Create(Type type, PermissionScope scope = PermissionScope.Default, Type? model = null, Type? createForm = null, Type? updateForm = null, Type? parent = null)
    {
        var result = new EntityDefinition
        {
            Type = type,
            TypeModel = model,
            TypeCreateForm = createForm,
            TypeUpdateForm = updateForm,
            Kind = type.Kind(),
            Scope = scope,
            Parent = parent != null ? parent.Kind() : null,
        };

        return result;
    }
}
