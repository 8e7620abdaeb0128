/*
 * Runs database lifecycle work and shapes the Entity Framework model. It creates the database and
 * tables, applies schema migrations after a backup, and runs data migrators in order with retries.
 * It also syncs desired entities against stored ones by computing and applying diffs. The
 * model-building methods rename the identity tables and add shared conventions: indexes,
 * relationships, delete behaviours and a soft-delete query filter. Service lookups share one
 * lazily created async scope, and telemetry is also resolved lazily. CreateTablesAsync and
 * MigrateAsync both finish by running MigrateData when they change the schema.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using AutoMapper;
using galneTra.Data.Standard.Contexts;
using galneTra.Data.Standard.Definitions;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Telemetry;
using galneTra.Security.DataProtection.Backups;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Polly;
using SoftFluent.EntityFrameworkCore.DataEncryption;
using SqlExtensions = galneTra.Platform.Standard.Extensions.SqlExtensions;

namespace galneTra.Data.Standard;

public class DbOpsService : BaseAPI
{
    /// <summary>
    /// Telemetry is resolved from the factory on first use, so constructing the service needs no
    /// telemetry.
    /// </summary>
    readonly Lazy<ITelemetry> _lazyTelemetry;

    /// <summary>
    /// Created once, on first access, and reused by every lookup here, so all resolved services
    /// share one scope for this instance's lifetime.
    /// </summary>
    readonly Lazy<AsyncServiceScope> _scope;

    public DbOpsService(Factory factory) : base(factory)
    {
        _lazyTelemetry = new Lazy<ITelemetry>(factory.New<ITelemetry>);
        // The scope factory is only resolved when a method first needs a service.
        _scope = new Lazy<AsyncServiceScope>(() => factory.New<IServiceScopeFactory>().CreateAsyncScope());
    }

    public async Task EnsureCreatedAsync(CancellationToken token)
    {
        IDbCreator creator = _scope.Value.ServiceProvider.GetRequiredService<IDbCreator>();
        await creator.EnsureCreatedAsync(token);
    }

    public async Task CreateTablesAsync(CancellationToken token)
    {
        IFactory<DataContext> dbFactory = _scope.Value.ServiceProvider.GetRequiredService<IFactory<DataContext>>();
        await using DataContext db = dbFactory.New();
        // The cast exposes HasTablesAsync and CreateTablesAsync, which IDatabaseCreator lacks; a
        // non-relational provider makes the cast throw.
        RelationalDatabaseCreator databaseCreator = (RelationalDatabaseCreator)db.Database.GetService<IDatabaseCreator>();
        bool tablesExists = await databaseCreator.HasTablesAsync(token);
        // If any table exists, everything is skipped, including data migration, so a partly
        // created schema is not completed here.
        if (tablesExists) return;

        try
        {
            await databaseCreator.CreateTablesAsync(token);

            //if this is the first time creating the tables, it certainly is because of development purpose so it's
            //ok to migrate the seed data, otherwise they are already seeded
            await MigrateData(token);
        }
        catch (Exception ex)
        {
            // The error is logged and rethrown so the caller still sees the failure.
            _logger.LogError(ex, $"Error creating tables {nameof(CreateTablesAsync)}");
            throw;
        }
    }

    public async Task MigrateAsync(CancellationToken token)
    {
        IFactory<DataContext> dbFactory = _scope.Value.ServiceProvider.GetRequiredService<IFactory<DataContext>>();
        // Not declared with await using; the finally block disposes it on both success and
        // failure.
        DataContext db = dbFactory.New();
        try
        {
            // Both lists are materialised so each query runs once and can be checked repeatedly
            // below.
            List<string> appliedMigrations = [.. await db.Database.GetAppliedMigrationsAsync(token)];
            List<string> pendingMigrations = [.. await db.Database.GetPendingMigrationsAsync(token)];

            // Neither applied nor pending means the configured migrations assembly holds no
            // migrations at all.
            if (!appliedMigrations.Any() && !pendingMigrations.Any())
            {
                var assembly = db.Database.GetService<IMigrationsAssembly>();
                throw new Exception("No migrations were found in the assembly '" + assembly.Assembly.GetName().Name + "'. Are you sure the DbContext was configured to use the correct assembly for migrations? This may also indicate that the database is not created. If you are running in IsDev mode, you can enable automatic creation of the database by setting 'IsDev' to true.");
            }


            // Placeholder result; it is only replaced when a backup is actually taken.
            IActionResult result = new Error("MigrateAsync Backup in progress");

            // A backup is taken only when the database already has history and new migrations are
            // waiting. Example: 5 applied and 2 pending triggers a backup, while 0 applied and 7
            // pending (a fresh database) skips it.
            if (appliedMigrations.Any() && pendingMigrations.Any())
            {
                //there are migrations applied and pending so we need to take a backup of the database before applying the new migrations
                var dbBackupService = _scope.Value.ServiceProvider.GetService<DbBackupService>();

                // If the backup returns an Error, the exception below aborts before any schema
                // change is made.
                var backupResult = await dbBackupService.Create(token);
                result = backupResult;
                if (result is Error)
                    throw new InvalidOperationException($"{nameof(MigrateAsync)} backup failed, migration aborted");
            }

            // Applies every pending migration in order; with none pending, the schema is left
            // unchanged.
            await db.Database.MigrateAsync(token);

            //if there are pending migrations, we need to migrate the data as well
            if (pendingMigrations.Any())
            {
                // Data migrators run only when this call actually changed the schema.
                await MigrateData(token);
            }

            // Reached only on success; any exception propagates after the context is disposed.
            _lazyTelemetry.Value.Completed(nameof(MigrateAsync));
        }
        finally
        {
            await db.DisposeAsync();
        }
    }

    public async Task MigrateData(CancellationToken token)
    {
        IEnumerable<DataMigrator> migrators = _scope.Value.ServiceProvider.GetServices<DataMigrator>();

        // Migrators run in ascending Priority. OrderBy is stable, so equal priorities keep their
        // registration order.
        foreach (DataMigrator migrator in migrators.OrderBy(e => e.Priority))
        {
            // Each migrator gets up to four attempts: the first, then three retries after 5, 25
            // and 125 seconds (5^1, 5^2, 5^3), 155 seconds of waiting at most.
            try
            {
                (EntityKind, int)[] logs = await Policy
                    .Handle<Exception>()
                    .WaitAndRetryAsync(
                        retryCount: 3,
                        sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
                        onRetry: (exception, _, retries, _) =>
                        {
                            // Logged before each wait, so every failed attempt except the last
                            // leaves a log entry here.
                            _logger.LogError($"{nameof(MigrateData)} {retries} {Environment.NewLine} {exception}", exception);
                        })
                    .ExecuteAsync(async cancellationToken => await migrator.MigrateAsync(cancellationToken), token);


                // Each returned pair reports an entity kind and a count, recorded under the
                // migrator's type name.
                foreach ((EntityKind entity, int count) in logs)
                {
                    _lazyTelemetry.Value.Succeeded(migrator.GetType().Name, (entity.ToString(), count.ToString()));
                }
            }
            catch (Exception ex)
            {
                // A migrator that still fails after all retries is logged and skipped. The loop
                // continues, so Completed below is recorded even when some migrators failed.
                _logger.LogError(ex, $"Error migrating data {migrator.GetType().Name}");
            }
        }

        _lazyTelemetry.Value.Completed(nameof(MigrateData));
    }

    /// <summary>
    /// Decides whether two objects are the same entity for the diff. It compares by Number first,
    /// then Id, then Name, and falls back to the objects' own Equals.
    /// </summary>
    private sealed class EntityComparer : IEqualityComparer<object>
    {
        public new bool Equals(object? x, object? y)
        {
            // Same reference, or both null.
            if (x == y)
                return true;

            if (x == null || y == null)
                return false;

            // Types must match (including Nullable unwrap)
            Type? dt =  x.GetType().Unwrap();
            Type? xt =  y.GetType().Unwrap();

            // Objects of different types never match, even when they share a key value.
            if (dt != xt)
                return false;

            // Number decides only when both numbers are non-blank. Example: numbers "A1" and "A1"
            // are equal even if the Ids are 2 and 0; if either number is blank, the Id check is
            // next.
            if (x is IHaveNumber xGuid && y is IHaveNumber yGuid)
            {
                if (!string.IsNullOrWhiteSpace(xGuid.Number) &&
                    !string.IsNullOrWhiteSpace(yGuid.Number))
                    return string.Equals(xGuid.Number, yGuid.Number, StringComparison.Ordinal);
            }

            if (x is IHaveId xId && y is IHaveId yId)
            {
                // Ids decide only when both are positive, so an unsaved entity with Id 0 falls
                // through to the Name check.
                if (xId.Id > 0 &&
                    yId.Id > 0)
                    return xId.Id == yId.Id;
            }

            // Names are compared ordinally, so "Admin" and "admin" differ.
            if (x is IHaveName xName && y is IHaveName yName)
            {
                if (!string.IsNullOrWhiteSpace(xName.Name) &&
                    !string.IsNullOrWhiteSpace(yName.Name))
                    return string.Equals(xName.Name, yName.Name, StringComparison.Ordinal);
            }

            // Final fallback
            return EqualityComparer<object>.Default.Equals(x, y);
        }

        /// <summary>
        /// Hashes by the same priority as Equals for Number and Id: a non-blank Number first, then
        /// a positive Id, otherwise the object's default hash.
        /// </summary>
        public int GetHashCode(object obj)
        {
            if (obj is IHaveNumber withNumber)
            {
                string? number = withNumber.Number;
                if (number != null &&
                    !string.IsNullOrWhiteSpace(number))
                    return StringComparer.Ordinal.GetHashCode(number);
            }

            if (obj is IHaveId withId)
            {
                if (withId.Id > 0)
                    return withId.Id.GetHashCode();
            }

            return EqualityComparer<object>.Default.GetHashCode(obj);
        }
    }

    /// <summary>
    /// For each desired entity, loads the stored counterpart through the callback, diffs the two
    /// and applies the differences with a DbPatcher. A failure on one entity is logged and the loop
    /// moves on to the next.
    /// </summary>
    public async Task HasDataAsync<TEntity>(IEnumerable<TEntity> desiredEntities, Func<TEntity, CancellationToken, Task<TEntity?>> currentEntityFunc, Func<DiffItem, bool> onPatching, CancellationToken token) where TEntity : class, IHaveNumber, IRootEntity
    {
        // One Diff is shared by every entity in the loop. The onPatching callback is given to both
        // the Diff and each patcher.
        var diff = new Diff(new EntityComparer(), onPatching);
        foreach (TEntity desired in desiredEntities)
        {
            try
            {
                // When nothing is stored, null is passed to Compare as is.
                TEntity? current = await currentEntityFunc(desired, token);
                IEnumerable<DiffItem> diffs = diff.Compare(desired, current);
                // A new patcher is built per entity, with CreateDbContext as its context source.
                // Its error handler logs the failing item and returns false to the patcher.
                await new DbPatcher(CreateDbContext<TEntity>, onPatching, (ex, _) =>
                {
                    _logger.LogError(ex, "Failed to apply diff item for {EntityType} ({Key})", typeof(TEntity).Name, desired?.Id);
                    return false;
                }).ApplyAsync(diffs, token);
            }
            catch (Exception ex)
            {
                // Catches failures in the lookup, the diff or the patcher itself, keyed by the
                // desired entity's Id.
                _logger.LogError(ex, "Failed to sync {EntityType} ({Key})", typeof(TEntity).Name, desired?.Id);
            }
        }
    }


    /// <summary>
    /// The desired entities are produced by the supplied function once, at call time, and then
    /// synced by the overload above.
    /// </summary>
    public async Task HasDataAsync<TEntity>(Func<IEnumerable<TEntity>> entitiesFunc, Func<TEntity, CancellationToken, Task<TEntity?>> currentEntityFunc, Func<DiffItem, bool> onPatching, CancellationToken token) where TEntity : class, IHaveNumber, IRootEntity
    {
        await HasDataAsync(entitiesFunc(), currentEntityFunc, onPatching, token);
    }

    /// <summary>
    /// Maps the long-keyed identity entities to the table names below and returns the same builder
    /// for chaining.
    /// </summary>
    public ModelBuilder ConfigureIdentity(ModelBuilder modelBuilder)
    {
        //like default, but we want to use plural names for the tables
        modelBuilder.Entity<IdentityRole<long>>().ToTable("Roles");
        modelBuilder.Entity<IdentityUserClaim<long>>().ToTable("AccountClaims");
        modelBuilder.Entity<IdentityUserRole<long>>().ToTable("AccountRoles");
        // The role-claim key is set explicitly to Id as part of this mapping.
        modelBuilder.Entity<IdentityRoleClaim<long>>().ToTable("RoleClaims").HasKey(e => e.Id);
        modelBuilder.Entity<IdentityUserLogin<long>>().ToTable("AccountLogins");
        modelBuilder.Entity<IdentityUserToken<long>>().ToTable("AccountTokens");

        return modelBuilder;
    }


    /// <summary>
    /// Visits every model entity whose CLR type also implements IEntityTypeConfiguration&lt;&gt;.
    /// It adds the interface-driven conventions, then runs the type's own configuration. Root
    /// entities then get delete rules, the soft-delete filter and the audit links to Account. Any
    /// exception is logged and rethrown, which stops model building.
    /// </summary>
    public void ApplyConfigurations(ModelBuilder modelBuilder, DeleteBehavior deleteBehavior)
    {
        // Attach your non-generic model type to all entities dynamically
        //this we do to implement ApplyConfiguration but we need to get the model builder
        IEnumerable<IMutableEntityType> entityTypesWithMatchingConfig = EntityTypes(modelBuilder)
            .Where(e => e.ClrType.GetInterfaces().Any(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEntityTypeConfiguration<>)));

        // Convert to List materializes the enumeration once, avoiding multiple enumeration warnings and allowing safe modification during iteration.
        foreach (IMutableEntityType entityType in entityTypesWithMatchingConfig.ToList())
        {
            try
            {
                //set unique ids for all IHaveNumber entities, so that every row has a unique number, this is useful for UI and other operations
                if (entityType.ClrType.Implement<IHaveNumber>())
                {
                    // With an organisation, the unique index covers Number and OrganizationId
                    // together, so a number only has to be unique within one organisation.
                    if (entityType.ClrType.Implement<IHaveOrganization>())
                    {
                        modelBuilder.Entity(entityType.ClrType)
                           .HasIndex(nameof(IHaveNumber.Number), nameof(IHaveOrganization<long>.OrganizationId)).WhenNotDeleted(nameof(IHaveNumber.Number))//index to speed up lookups
                      .IsUnique();
                    }
                    else
                    {
                        // Without an organisation, Number alone must be unique across the table.
                        modelBuilder.Entity(entityType.ClrType)
                        .HasIndex(nameof(IHaveNumber.Number)).WhenNotDeleted(nameof(IHaveNumber.Number))//index to speed up lookups
                              .IsUnique();
                    }
                }

                //set parent for all IHaveChildren entities
                if (entityType.ClrType.Implement<IHaveChildren>())
                {
                    //the idea is not to use any extra data such as inserting Ids manually, but to use the parent object, this is useful for UI and other operations
                    PropertyInfo? parentProperty = entityType.ClrType.GetProperty(nameof(IHaveParent.Parent));
                    // A type that has children but no Parent property stops model building here.
                    if (parentProperty == null)
                        throw new InvalidOperationException($"{nameof(IHaveParent.Parent)} property not found in {entityType.ClrType.Name}");

                    // Links Parent to the Children collection as optional. NoAction means deleting
                    // a parent does not remove or change its children in the database.
                    modelBuilder.Entity(entityType.ClrType).HasOne(parentProperty.PropertyType, nameof(IHaveParent.Parent))
                          .WithMany("Children")
                          .IsRequired(false)
                          .OnDelete(DeleteBehavior.NoAction);
                }

                //set folder for all IHaveFolder entities
                if (entityType.ClrType.Implement<IHaveFolder>())
                {
                    // Optional link to a FileEntry through FolderId, with no collection on the
                    // FileEntry side.
                    modelBuilder.Entity(entityType.ClrType).HasOne(typeof(FileEntry), nameof(IHaveFolder.Folder))
                        .WithMany()
                        .HasForeignKey(nameof(IHaveFolder.FolderId))
                        .IsRequired(false);
                }

                //set approval for all IHaveApproval entities, this is useful for UI and other operations
                if (entityType.ClrType.Implement<IHaveApproval>())
                {
                    // AutoInclude makes every query for this entity load its Approval without an
                    // explicit Include.
                    modelBuilder.Entity(entityType.ClrType).HasOne(typeof(Approval), nameof(IHaveApproval.Approval))
                        .WithMany()
                        .HasForeignKey(nameof(IHaveApproval.ApprovalId))
                        .IsRequired(false);
                    modelBuilder.Entity(entityType.ClrType).Navigation(nameof(IHaveApproval.Approval)).AutoInclude();
                }


                //set approval for all IHaveApproval entities, this is useful for UI and other operations
                if (entityType.ClrType.Implement<IHaveApproval<long?>>())
                {
                    // Same settings as the block above, for the generic interface; a type
                    // implementing both gets this configuration twice.
                    modelBuilder.Entity(entityType.ClrType).HasOne(typeof(Approval), nameof(IHaveApproval.Approval))
                        .WithMany()
                        .HasForeignKey(nameof(IHaveApproval.ApprovalId))
                        .IsRequired(false);
                    modelBuilder.Entity(entityType.ClrType).Navigation(nameof(IHaveApproval.Approval)).AutoInclude();
                }

                //set the disabling account for all ICanBeDisabled entities
                if (entityType.ClrType.Implement<ICanBeDisabled>())
                {
                    // No navigation name is given, so the link to Account exists only through the
                    // DisabledBy key; NoAction keeps account deletes from touching these rows.
                    modelBuilder.Entity(entityType.ClrType).HasOne(typeof(Account), null!)
                        .WithMany()
                        .HasForeignKey(nameof(ICanBeDisabled.DisabledBy))
                        .IsRequired(false)
                        .OnDelete(DeleteBehavior.NoAction);
                }

                //call generic apply configuration for each entity type
                dynamic api = Activator.CreateInstance(entityType.ClrType) ?? throw new InvalidOperationException();
                // The entity class itself is instantiated as its own configuration, so it needs a
                // parameterless constructor. The dynamic call picks the generic ApplyConfiguration
                // overload from the runtime type. It runs after the conventions above, so settings
                // in the entity's own Configure can override them.
                modelBuilder.ApplyConfiguration(api);


                //the idea is to set all reference behavior to default, the rest of behaviors are not set and default is used
                if (entityType.ClrType.Implement<IRootEntity>())
                {
                    // Skips ownerships, keys already at the requested behaviour, explicit NoAction
                    // or Restrict, and self references. The rest become Cascade when required, or
                    // the requested behaviour when optional. Example: an optional key at
                    // ClientSetNull with SetNull requested becomes SetNull.
                    foreach (IMutableForeignKey foreignKey in entityType.GetForeignKeys().Where(e =>
                                 !e.IsOwnership && e.DeleteBehavior != deleteBehavior && e.DeleteBehavior != DeleteBehavior.NoAction &&
                                 e.DeleteBehavior != DeleteBehavior.Restrict && !e.IsSelfReferencing()))
                    {
                        foreignKey.DeleteBehavior = foreignKey.IsRequired ? DeleteBehavior.Cascade : deleteBehavior;
                    }

                    //implement query filter as default for IDeleteEntity, this excludes deleted items by default
                    var parameter =
                        System.Linq.Expressions.Expression.Parameter(modelBuilder.Entity(entityType.ClrType).Metadata.ClrType,
                            "p");
                    // Builds the expression p => p.DeletedOn == null for this entity type.
                    var body = System.Linq.Expressions.Expression.Equal(
                        System.Linq.Expressions.Expression.Property(parameter, nameof(IRootEntity.DeletedOn)),
                        System.Linq.Expressions.Expression.Constant(null));
                    // Set after ApplyConfiguration, so this replaces any unnamed filter the
                    // entity's own configuration set; soft-deleted rows are hidden from queries
                    // unless filters are ignored.
                    modelBuilder.Entity(entityType.ClrType).HasQueryFilter(System.Linq.Expressions.Expression.Lambda(body, parameter));


                    //while configuring we need to prevent circular cascade delete.
                    //there is already indication by default that by linking ober table metadata like account to any table would cause circular deletion.
                    //in Account entity, we are going to configure delete behavior for all its metadata relations
                    EntityTypeBuilder<Account> account = modelBuilder.Entity<Account>();
                    // The three audit keys point to Account without navigations and with NoAction,
                    // so deleting an account never cascades to rows it created, edited or deleted.
                    account.HasMany(entityType.ClrType).WithOne().HasForeignKey(nameof(IRootEntity.CreatedBy)).OnDelete(DeleteBehavior.NoAction);
                    account.HasMany(entityType.ClrType).WithOne().HasForeignKey(nameof(IRootEntity.EditedBy)).OnDelete(DeleteBehavior.NoAction);
                    account.HasMany(entityType.ClrType).WithOne().HasForeignKey(nameof(IRootEntity.DeletedBy)).OnDelete(DeleteBehavior.NoAction);

                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows; the model is not built with a partly configured entity.
                _logger.Error(ex);
                throw;
            }
        }
    }


    /// <summary>
    /// Owned and ignored types are left out, so only entities with their own tables are configured.
    /// </summary>
    public IEnumerable<IMutableEntityType> EntityTypes(ModelBuilder builder)
    {
        // All entity types that are neither owned nor ignored
        return builder.Model.GetEntityTypes()
            .Where(e => !e.IsOwned() && !builder.Model.IsIgnored(e.Name));
    }


    /// <summary>
    /// Returns a new DataContext on each call, from the root factory rather than the shared scope;
    /// TEntity does not affect which context is created.
    /// </summary>
    private DbContext CreateDbContext<TEntity>() where TEntity : class, IHaveNumber, IRootEntity
    {
        return _factory.New<IFactory<DataContext>>().New();
    }

}
