/*
 * Collects per-entity settings through chained With* calls, each storing one value in a private
 * field and returning the same builder, then turns them into an EntityDefinition in Build. Build
 * copies the plain settings and has the Configure methods turn the stored callbacks into
 * entity-based and id-based lookups. It then wraps each id-based lookup in a memo cache. Id-based
 * lookups give the callbacks a new TEntity with only its Id set, so callbacks used that way must
 * work from the Id alone. Organization can be resolved through the parent entity's definition, so
 * resolution may climb a chain of parents.
 */
namespace galneTra.Platform.Standard.Models.Entities;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Fluent builder for configuring entity behaviors and database schema
/// </summary>
public class EntityDefinitionBuilder<TEntity>
    where TEntity : class, IHaveId, new()
{
    private PermissionScope? _scope;
    private Type? _model;
    private Type? _createForm;
    private Type? _updateForm;
    private Type? _parent;
    private string? _icon;
    private Action<EntityTypeBuilder<TEntity>>? _schemaBuilder;

    /// <summary>
    /// Each callback receives an entity, the DbContext to query and a cancellation token; when
    /// reached through an id-based lookup the entity is a fresh instance with only Id set.
    /// </summary>
    private Func<TEntity, DbContext, CancellationToken, Task<long?>>? _getOrganizationId;
    private Func<TEntity, DbContext, CancellationToken, Task<long?>>? _getOrganizationMembershipId;
    private Func<TEntity, DbContext, CancellationToken, Task<long?>>? _getParentId;
    private Func<TEntity, DbContext, CancellationToken, Task<long?>>? _getOwnerId;
    private Func<TEntity, DbContext, CancellationToken, Task<(string name, string description)>>? _describeById;


    /// <summary>
    /// Sets the permission scope for this entity type
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithScope(PermissionScope scope)
    {
        _scope = scope;
        return this;
    }

    /// <summary>
    /// Sets the model type for read operations with explicit Type parameter
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithModel(Type model)
    {
        _model = model;
        return this;
    }

    /// <summary>
    /// Sets the model type for read operations
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithModel<TModel>()
    {
        _model = typeof(TModel);
        return this;
    }

    /// <summary>
    /// Sets the create form type with explicit Type parameter
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithCreateForm(Type createForm)
    {
        _createForm = createForm;
        return this;
    }

    /// <summary>
    /// Sets the create form type
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithCreateForm<TCreateForm>()
    {
        _createForm = typeof(TCreateForm);
        return this;
    }

    /// <summary>
    /// Sets the update form type with explicit Type parameter
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithUpdateForm(Type updateForm)
    {
        _updateForm = updateForm;
        return this;
    }

    /// <summary>
    /// Sets the update form type
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithUpdateForm<TUpdateForm>()
    {
        _updateForm = typeof(TUpdateForm);
        return this;
    }

    /// <summary>
    /// Sets all three form types at once
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithForms<TModel, TCreateForm, TUpdateForm>()
        where TModel : TCreateForm
        where TCreateForm : TUpdateForm
        where TUpdateForm : Model
    {
        // The generic constraints force the read model to derive from the create form and the
        // create form from the update form, so all three share the Model base.
        _model = typeof(TModel);
        _createForm = typeof(TCreateForm);
        _updateForm = typeof(TUpdateForm);
        return this;
    }

    /// <summary>
    /// Sets the parent entity type with explicit Type parameter
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithParent(Type parent)
    {
        // Build keeps only this type's Kind on the definition, but the Type itself is used at call
        // time to find the parent's definition for organization lookup.
        _parent = parent;
        return this;
    }

    /// <summary>
    /// Sets the parent entity type
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithParent<TParent>()
    {
        _parent = typeof(TParent);
        return this;
    }

    /// <summary>
    /// Sets the icon identifier for UI display
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithIcon(string icon)
    {
        _icon = icon;
        return this;
    }

    /// <summary>
    /// Sets the schema builder callback to configure the EF Core model
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithSchemaBuilder(Action<EntityTypeBuilder<TEntity>> schemaBuilder)
    {
        // Stored as given; Build adapts it to a model-level callback so it configures TEntity
        // only.
        _schemaBuilder = schemaBuilder;
        return this;
    }

    /// <summary>
    /// Function to get the organization id that belongs to the entity
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithGetOrganization(Func<TEntity, DbContext, CancellationToken, Task<long?>> getOrganizationId)
    {
        // A direct organization function takes precedence: when set, ConfigureGetOrganization does
        // not derive the organization from the parent.
        _getOrganizationId = getOrganizationId;
        return this;
    }

    /// <summary>
    /// Function to get the organization membership id belongs to the entity
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithGetOrganizationMembershipId(Func<TEntity, DbContext, CancellationToken, Task<long?>> getOrganizationMembershipId)
    {
        _getOrganizationMembershipId = getOrganizationMembershipId;
        return this;
    }

    /// <summary>
    /// Function to get the parent id belongs to the entity
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithGetParent(Func<TEntity, DbContext, CancellationToken, Task<long?>> getParentId)
    {
        // Used for GetParent and GetParentById and, when WithParent is also set and no
        // organization function is given, to reach the parent's organization.
        _getParentId = getParentId;
        return this;
    }

    /// <summary>
    /// Function to get the owner id belongs to the entity
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithGetOwner(Func<TEntity, DbContext, CancellationToken, Task<long?>> getOwnerId)
    {
        _getOwnerId = getOwnerId;
        return this;
    }

    /// <summary>
    /// Replaces the default description built from IHaveName, IHaveDescription and the Display
    /// attribute.
    /// </summary>
    public EntityDefinitionBuilder<TEntity> WithDescribe(Func<TEntity, DbContext, CancellationToken, Task<(string name, string description)>> describeById)
    {
        _describeById = describeById;
        return this;
    }

    /// <summary>
    /// The dictionary is created once per WithCache call and captured, so every call of the
    /// returned delegate shares it for the life of the definition; entries are keyed by id only,
    /// whichever DbContext is passed, and are never removed.
    /// </summary>
    private static Func<long?, DbContext, CancellationToken, Task<T?>> WithCache<T>(Func<long?, DbContext, CancellationToken, Task<T?>> func)
    {
        ConcurrentDictionary<long, T> cache = [];

        return async (id, ctx, token) =>
        {
            // A null id returns default without calling func, so the wrapped lookup never sees a
            // null id.
            if (!id.HasValue)
            {
                return default;
            }

            if (cache.TryGetValue(id.Value, out T? cached))
            {
                return cached;
            }

            T? result = await func(id, ctx, token);

            // Results that IsEmpty flags are returned but not stored, so the next call with the
            // same id runs func again.
            if (result.IsEmpty())
            {
                return result;
            }

            // Two concurrent misses for one id can both run func; TryAdd keeps the first stored
            // value while each caller still returns its own result.
            cache.TryAdd(id.Value, result!);

            return result;
        };
    }

    public EntityDefinition Build()
    {
        // Parent is stored as the parent type's Kind, and SchemaBuilder becomes a callback that
        // applies the stored action through modelBuilder.Entity<TEntity>, or stays null when none
        // was given.
        var definition = new EntityDefinition
        {
            Type = typeof(TEntity),
            TypeModel = _model,
            TypeCreateForm = _createForm,
            TypeUpdateForm = _updateForm,
            Kind = typeof(TEntity).Kind(),
            Scope = _scope,
            Parent = _parent?.Kind(),
            Icon = _icon,
            SchemaBuilder = _schemaBuilder != null
                ? (modelBuilder =>
                    modelBuilder.Entity<TEntity>(_schemaBuilder))
                : null,
        };

        // These must run before the caching pass below so that the delegates they install are the
        // ones that get wrapped.
        ConfigureGetOrganization(definition);
        ConfigureGetParent(definition);
        ConfigureGetOwner(definition);
        ConfigureDescribe(definition);

        // Only id-based lookups are cached; the entity-based GetOrganization, GetParent, GetOwner
        // and Describe stay unwrapped. Each wrap gets its own cache, so two Build calls yield
        // definitions with independent caches.
        if (definition.GetOrganizationById != null)
        {
            definition.GetOrganizationById = WithCache(definition.GetOrganizationById);
        }

        if (definition.GetOrganizationMembershipId != null)
        {
            definition.GetOrganizationMembershipId = WithCache(definition.GetOrganizationMembershipId);
        }

        // The Configure methods install no campaign or zone lookup; these are wrapped only when
        // the definition already holds one.
        if (definition.GetCampaignById != null)
        {
            definition.GetCampaignById = WithCache(definition.GetCampaignById);
        }

        if (definition.GetZoneById != null)
        {
            definition.GetZoneById = WithCache(definition.GetZoneById);
        }

        if (definition.GetParentById != null)
        {
            definition.GetParentById = WithCache(definition.GetParentById);
        }

        if (definition.GetOwnerById != null)
        {
            definition.GetOwnerById = WithCache(definition.GetOwnerById);
        }

        if (definition.DescribeById != null)
        {
            definition.DescribeById = WithCache(definition.DescribeById);
        }

        return definition;
    }

    /// <summary>
    /// Configures function to retrieve the organization ID for an entity
    /// </summary>
    private void ConfigureGetOrganization(EntityDefinition definition)
    {
        // Parent-based derivation is used only when no direct function exists; when neither
        // applies, this method leaves both organization delegates unset.
        if (_getOrganizationId != null)
        {
            // Direct organization ID provider
            definition.GetOrganization = async (entity, context, token) =>
            {
                TEntity typedEntity = (TEntity)entity;
                return await _getOrganizationId(typedEntity, context, token);
            };

            definition.GetOrganizationById = async (entityId, context, token) =>
            {
                // After Build wraps this delegate, a null id is stopped by the cache wrapper
                // before reaching here, so the 0 fallback is used only when the delegate is called
                // unwrapped.
                TEntity entity = new() { Id = entityId ?? 0 };
                return await _getOrganizationId(entity, context, token);
            };
        }
        else if (_getParentId != null && _parent != null)
        {
            // Organization = parent's organization
            definition.GetOrganization = async (entity, context, token) =>
            {
                TEntity typedEntity = (TEntity)entity;
                long? parentId = await _getParentId(typedEntity, context, token);

                // The parent definition is looked up on each call, not at Build time, so the
                // parent may be registered after this entity; if the parent derives its own
                // organization from its parent, the lookup climbs the chain.
                EntityDefinition parentDefinition = EntityKind.Get(_parent);
                return await parentDefinition.GetOrganizationById!(parentId, context, token);
            };

            definition.GetOrganizationById = async (entityId, context, token) =>
            {
                TEntity entity = new() { Id = entityId ?? 0 };
                long? parentId = await _getParentId(entity, context, token);

                EntityDefinition parentDefinition = EntityKind.Get(_parent);
                // When the parent definition has no organization lookup, the by-id form yields
                // null.
                if (parentDefinition.GetOrganizationById != null)
                {
                    return await parentDefinition.GetOrganizationById(parentId, context, token);
                }
                return null;
            };
        }

        // Organization membership
        if (_getOrganizationMembershipId != null)
        {
            // Only an id-based membership lookup is installed; there is no entity-based
            // counterpart.
            definition.GetOrganizationMembershipId = async (entityId, context, token) =>
            {
                TEntity entity = new() { Id = entityId ?? 0 };
                return await _getOrganizationMembershipId(entity, context, token);
            };
        }
    }

    /// <summary>
    /// Configures function to retrieve the parent ID for an entity
    /// </summary>
    private void ConfigureGetParent(EntityDefinition definition)
    {
        // Without a parent function neither parent delegate is set, and Build has no GetParentById
        // to cache.
        if (_getParentId == null)
        {
            return;
        }

        definition.GetParent = async (entity, context, token) =>
        {
            TEntity typedEntity = (TEntity)entity;
            return await _getParentId(typedEntity, context, token);
        };

        definition.GetParentById = async (entityId, context, token) =>
        {
            // As with the organization lookup, the callback sees only Id on this new entity.
            TEntity entity = new() { Id = entityId ?? 0 };
            return await _getParentId(entity, context, token);
        };
    }

    /// <summary>
    /// Owner lookups mirror the parent ones: the entity form passes the caller's object cast to
    /// TEntity, the by-id form a new TEntity with only Id set.
    /// </summary>
    private void ConfigureGetOwner(EntityDefinition definition)
    {
        if (_getOwnerId == null)
        {
            return;
        }

        definition.GetOwner = async (entity, context, token) =>
        {
            TEntity typedEntity = (TEntity)entity;
            return await _getOwnerId(typedEntity, context, token);
        };

        definition.GetOwnerById = async (entityId, context, token) =>
        {
            TEntity entity = new() { Id = entityId ?? 0 };
            return await _getOwnerId(entity, context, token);
        };
    }

    /// <summary>
    /// Configures function to retrieve entity description (name)
    /// </summary>
    private void ConfigureDescribe(EntityDefinition definition)
    {
        // A custom describer serves both forms and returns early, skipping the default naming
        // below.
        if (_describeById != null)
        {
            definition.Describe = async (entity, context, token) =>
            {
                TEntity typedEntity = (TEntity)entity;
                return await _describeById(typedEntity, context, token);
            };

            definition.DescribeById = async (entityId, context, token) =>
            {
                TEntity entity = new() { Id = entityId ?? 0 };
                return await _describeById(entity, context, token);
            };

            return;
        }

        // The default Describe reads only the passed object and never queries the database.
        definition.Describe = async (entry, _, _) =>
        {
            string? name = null;
            string description = string.Empty;

            if (entry as IHaveName is IHaveName withName)
            {
                name = withName.Name;
            }

            if (entry as IHaveDescription is IHaveDescription withDes)
            {
                description = withDes.Description;
            }

            // When the entry does not implement IHaveName, or its Name is null, the Display
            // attribute or type name is used instead.
            if (name != null)
            {
                return (name, description);
            }

            // Example: with Name null and Description "x", the "x" is dropped and the result
            // becomes the Display attribute's Name and Description, or the type's simple name and
            // an empty string when the attribute is absent. Only attributes declared on TEntity
            // itself count, since inherit is false.
            Type typeof_TEntity = typeof(TEntity);
            System.ComponentModel.DataAnnotations.DisplayAttribute? displayAttribute = typeof_TEntity.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false).FirstOrDefault() as System.ComponentModel.DataAnnotations.DisplayAttribute;

            return (displayAttribute?.Name ?? typeof_TEntity.Name, displayAttribute?.Description ?? string.Empty);
        };

        // The default by-id form loads the row through the context's set for TEntity, so unlike
        // the custom path it sees every stored property; a missing row gives two empty strings.
        definition.DescribeById = async (id, db, token) =>
        {
            TEntity? entity = await db.Set<TEntity>().FirstOrDefaultAsync(e => e.Id == id, token);
            if (entity is null)
            {
                return (string.Empty, string.Empty);
            }

            string? name = null;
            string description = string.Empty;

            if (entity as IHaveName is IHaveName withName)
            {
                name = withName.Name;
            }

            if (entity as IHaveDescription is IHaveDescription withDes)
            {
                description = withDes.Description;
            }

            // Same fallback as Describe: a null Name switches both parts to the Display attribute
            // or the type name.
            if (name != null)
            {
                return (name, description);
            }

            Type typeof_TEntity = typeof(TEntity);
            System.ComponentModel.DataAnnotations.DisplayAttribute? displayAttribute = typeof_TEntity.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false).FirstOrDefault() as System.ComponentModel.DataAnnotations.DisplayAttribute;

            return (displayAttribute?.Name ?? typeof_TEntity.Name, displayAttribute?.Description ?? string.Empty);
        };
    }
}
