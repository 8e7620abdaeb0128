/*
 * Gives application modules a base with empty hooks for service registration, pipeline and
 * endpoint setup, start, stop and disposal, so a subclass overrides only what it uses. The generic
 * subclass's constructor takes an optional callback that fills a ModuleEntityBuilder. Each Add
 * call builds an entity definition and passes it through EntityKind.Add. Child callbacks get a
 * nested builder whose entries are merged back into the parent's set. Once the callback has run,
 * the constructor copies the collected kinds into Entities and sets Entity to the kind of TModule.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Standard.Modularity;
/// <summary>
/// Base class for application modules.
/// </summary>
[AppModuleAttribute]
[DebuggerDisplay("{Name}")]
public abstract class AppModule : IAppModule
{
    /// <summary>
    /// These getter-only properties are never assigned here, so they read null unless a derived
    /// class overrides them.
    /// </summary>
    public virtual string Website { get; }
    public virtual string Version { get; }
    public virtual string Category { get; }


    public virtual string Author { get; }

    /// <summary>
    /// The application's root provider, set when the modules are configured.
    /// </summary>
    public IServiceProvider ServiceProvider { get; internal set; }

    public virtual void ConfigureServices(IServiceCollection services)
    {

    }
    /// <summary>
    /// The three Configure overloads are empty, so overriding one leaves the other two as no-ops.
    /// </summary>
    public virtual void Configure(IApplicationBuilder app)
    {

    }
    public virtual void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints)
    {

    }
    public virtual void Configure(IEndpointRouteBuilder endpoints)
    {

    }

    /// <summary>
    /// Returns an already completed task, so awaiting the default start finishes at once.
    /// </summary>
    public virtual Task StartAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public virtual Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public virtual ValueTask DisposeAsync()
    {
        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Because this is async void, Dispose returns to its caller when DisposeAsync first yields.
    /// Any exception from DisposeAsync, including one thrown after that point, is caught here and
    /// dropped.
    /// </summary>
    public async void Dispose()
    {
        try
        {
            await DisposeAsync();
        }
        catch
        {
            // ignore exception on dispose.
        }
    }

    /// <summary>
    /// GetType gives the runtime type, so a subclass's name and description are used rather than
    /// those of AppModule.
    /// </summary>
    public virtual string Name => GetType().PropertyName();

    public virtual string Description => GetType().GetDescription();
    /// <summary>
    /// Entity respresenting the module,
    /// can be used to store module data
    /// </summary>
    public EntityKind Entity { get; protected set; }
    /// <summary>
    /// Entities defined by the module,
    /// can scopde to an organization
    /// or account
    /// </summary>
    public EntityKind[] Entities { get; protected set; }

    /// <summary>
    /// By default the module contributes no space definitions, whatever ids or context are passed.
    /// </summary>
    public virtual Task<SpaceDefinition[]> Organizations(long? organizationId, long? accountId, DbContext dbContext,
        CancellationToken token)
    {
        return Task.FromResult(Array.Empty<SpaceDefinition>());
    }

    
}
/// <summary>
/// Represents a base class for application modules.
/// </summary>
/// <typeparam name="TModule"></typeparam>
[AppModuleAttribute]
[DebuggerDisplay("{Name}")]
public abstract class AppModule<TModule> : AppModule
{
    /// <summary>
    /// When entityList is null, Entities stays null. AppModuleList checks for null before it reads
    /// the scopes.
    /// </summary>
    protected AppModule(Action<ModuleEntityBuilder> entityList = null)
    {
        if (entityList != null)
        {
            var builder = new ModuleEntityBuilder();
            entityList(builder);
            // Only the kinds are kept; the definitions themselves are dropped once the builder
            // goes out of scope.
            Entities = builder.Entities.Select(e => e.Kind).ToArray();
        }
        Entity = typeof(TModule).Kind();
    }
    /// <summary>
    /// Builder for defining module entities.
    /// </summary>
    /// <param name="parent">The parent type of the entities, optional.</param>
    /// <remarks>The parameter is used for defining child relationships.</remarks> 
    public class ModuleEntityBuilder(Type parent = null)
    {
        // entities managed by the module        
        internal HashSet<EntityDefinition> Entities { get; } = new();

        /// <summary>
        /// Every delegate is optional and is passed to its matching With call, even when it is
        /// null.
        /// </summary>
        public ModuleEntityBuilder Add<TEntity>(PermissionScope scope = PermissionScope.Organization,
            Action<ModuleEntityBuilder> children = null,
            Action<EntityTypeBuilder<TEntity>> schemaBuilder = null,
            Func<TEntity, DbContext, CancellationToken, Task<long?>> getOrganizationId = null,
            Func<TEntity, DbContext, CancellationToken, Task<long?>> getParentId = null,
            Func<TEntity, DbContext, CancellationToken, Task<long?>> getOwnerId = null,
            Func<TEntity, DbContext, CancellationToken, Task<(string, string)>> describeById = null,
            Func<TEntity, DbContext, CancellationToken, Task<long?>> getOrganizationMembershipId = null
) where TEntity : class, IHaveId, new()
        {
            // Each definition gets this builder's parent type, which is null for the top-level
            // builder. Adding the same definition again leaves the HashSet unchanged.
            Entities.Add(EntityKind.Add(EntityDefinition.For<TEntity>()
                .WithScope(scope)
                .WithParent(parent)
                .WithSchemaBuilder(schemaBuilder)
                .WithGetOrganization(getOrganizationId)
                .WithGetOrganizationMembershipId(getOrganizationMembershipId)
                .WithGetParent(getParentId)
                .WithGetOwner(getOwnerId)
                .WithDescribe(describeById)
                .Build()));
            // The nested builder uses TEntity as its parent, and its entries, grandchildren
            // included, are flattened into this set. For example, Add<Project>(children: c =>
            // c.Add<Item>()) yields Project with this builder's parent and Item with Project as
            // its parent.
            if (children != null)
            {
                var childBuilder = new ModuleEntityBuilder(typeof(TEntity));
                children(childBuilder);

                foreach (var child in childBuilder.Entities)
                {
                    Entities.Add(child);
                }
            }
            return this;
        }

        public ModuleEntityBuilder Add<TEntity>(PermissionScope scope)
            where TEntity : class, IHaveId, new()
        {
            Entities.Add(EntityKind.Add(EntityDefinition.For<TEntity>()
                .WithScope(scope)
                .WithParent(parent)
                .Build()));
            return this;
        }
        /// <summary>
        /// Same as the scope overload, with the scope fixed to Organization.
        /// </summary>
        public ModuleEntityBuilder Add<TEntity>()
            where TEntity : class, IHaveId, new()
        {
            Entities.Add(EntityKind.Add(EntityDefinition.For<TEntity>()
                .WithScope(PermissionScope.Organization)
                .WithParent(parent)
                .Build()));
            return this;
        }
        /// <summary>
        /// The parent is set before the callback runs, so the callback configures everything else
        /// on the definition. This overload has no children parameter.
        /// </summary>
        public ModuleEntityBuilder Add<TEntity>(Action<EntityDefinitionBuilder<TEntity>> builder)
            where TEntity : class, IHaveId, new()
        {
            var entity = EntityDefinition.For<TEntity>().WithParent(parent);
            builder(entity);

            var definition = entity.Build();
            Entities.Add(EntityKind.Add(definition));
            return this;
        }
    }

}
