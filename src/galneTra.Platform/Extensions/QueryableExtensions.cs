/*
 * Extension methods over Entity Framework Core queries and DbContext that soft-delete,
 * hard-delete, look up entities by id or number, count, and filter permissions. The two delete
 * methods turn exceptions into an Error result instead of throwing. The lookups that take an
 * EntityKind or a Type build their generic calls at run time with reflection. They find
 * DbContext.Set<T>(), wrap it with IgnoreQueryFilters<T> where needed, and invoke
 * FirstOrDefaultAsync<T> or CountAsync<T> with an expression built for the runtime type. Failures
 * in these lookups are rethrown as Error, with a message naming the kind or type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// Deletes all entities matching the query by setting their DeletedOn date.
    /// </summary>
    public static async Task<IActionResult> DeleteAsync<TEntity>(this IQueryable<TEntity> entities,
        CancellationToken token) where TEntity : class, IRootEntity
    {
        try
        {
            // One timestamp is taken before the update, so every matched row receives the same
            // DeletedOn value.
            var utcNow = DateTimeOffset.UtcNow;

            // ExecuteUpdateAsync runs a single bulk UPDATE in the database without loading
            // entities, so instances already tracked by the context keep their old DeletedOn.
            await entities.ExecuteUpdateAsync(v => v.SetProperty(v => v.DeletedOn, utcNow), token);

            return Error.Ok;
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }
    
    /// <summary>
    /// Permanently deletes all entities matching the query, ignoring query filters.
    /// </summary>
    public static async Task<IActionResult> HardDeleteAsync< TEntity>(this IQueryable<TEntity> entities,
        CancellationToken token) where TEntity : class, IRootEntity
    {
        try
        {
            // Because of IgnoreQueryFilters, rows hidden by global query filters are deleted as
            // well. ExecuteDeleteAsync issues one bulk DELETE without loading the rows.
            await entities.IgnoreAutoIncludes().IgnoreQueryFilters().ExecuteDeleteAsync(token);

            return Error.Ok;
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    /// <summary>
    /// Finds an entity of a kind chosen at run time by its Id, bypassing global query filters, and
    /// returns null when no row matches.
    /// </summary>
    public static async Task<IRootEntity?> FirstOrDefaultAsync(this DbContext db, EntityKind entityKind,
        long? id, CancellationToken token)
    {
        try
        {
            // These throw ArgumentNullException, which the catch filter lets through unwrapped;
            // any other failure is turned into an Error.
            ArgumentNullException.ThrowIfNull(db);
            ArgumentNullException.ThrowIfNull(entityKind);
            ArgumentNullException.ThrowIfNull(id);

            var entityType = entityKind.Type();

            ArgumentNullException.ThrowIfNull(entityType);

            // Picks the parameterless generic Set<T>() so it can be closed over entityType; the
            // parameter count rules out overloads that take arguments.
            var setMethod = db.GetType()
                .GetMethods()
                .FirstOrDefault(e => e.Name == "Set" && e.IsGenericMethodDefinition && e.GetParameters().Length == 0);

            var set = setMethod?.MakeGenericMethod(entityType).Invoke(db, null);

            if (set is null)
            {
                throw new Exception("Failed to get DbSet for " + entityType.Name);
            }

            var ignoreQueryFilterMethodInfo =
                typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                    e.Name == "IgnoreQueryFilters");

            if (ignoreQueryFilterMethodInfo is null)
            {
                throw new Exception("Failed to find IgnoreQueryFilters method for " + entityType.Name);
            }

            var queryable = ignoreQueryFilterMethodInfo
                .MakeGenericMethod(entityType)
                .Invoke(null, [set]);

            if (queryable is null)
            {
                throw new Exception("Failed to get queryable for " + entityType.Name);
            }
            
            // The three-parameter FirstOrDefaultAsync takes a source, a predicate and a
            // cancellation token, matching the arguments passed below.
            var methodInfo = typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                e.Name == "FirstOrDefaultAsync" && e.GetParameters().Length == 3);

            if (methodInfo is null)
            {
                throw new Exception("Failed to find FirstOrDefaultAsync method for " + entityType.Name);
            }

            var p = Expression.Parameter(entityType, "e");
            // Builds the predicate e => e.Id == id for the runtime entity type; for id 42 it
            // selects the row whose Id property equals 42.
            var e = Expression.Lambda(Expression.Equal(Expression.Property(p, "Id"), Expression.Constant(id)), p);

            // The closed generic method is invoked statically with the queryable, the predicate
            // and the token, and the awaited result is the entity or null.
            var result = await methodInfo
                .MakeGenericMethod(entityType)
                .InvokeAsync<object?>(null, queryable, e, token);

            if (result is null)
            {
                return null;
            }

            return (IRootEntity)result;
        }
        catch (Exception ex) when (ex is not ArgumentException)
        {
            // Wraps every failure other than an argument error, including reflection lookups that
            // come back empty, in an Error that carries the kind name and the id.
            throw new Error($"Failed to find {entityKind.GetName()} with id {id}", ex);
        }
    }

    public static Task<IHaveNumber?> FirstByNumberAsync(this DbContext db, EntityKind entityKind,
        string number, CancellationToken token)
    {
        // Resolves the kind to its CLR type and delegates to FindByNumberAsync.
        return db.FindByNumberAsync(entityKind.Type(), number, token);
    }
    
    public static async Task<IHaveNumber?> FindByNumberAsync(this DbContext db, Type entityType,
        string number, CancellationToken token)
    {
        try
        {
            // A runtime type whose name ends in Proxy is swapped for its base type, so that Set<T>
            // is closed over the class the proxy derives from.
            if (entityType.Name.EndsWith("Proxy"))
            {
                entityType = entityType.BaseType ?? throw new Exception();
            }

            var setMethod = db.GetType()
                .GetMethods()
                .FirstOrDefault(e => e.Name == "Set" && e.IsGenericMethodDefinition && e.GetParameters().Length == 0);

            var set = setMethod?.MakeGenericMethod(entityType).Invoke(db, null);

            if (set is null)
            {
                throw new Exception();
            }

            var ignoreQueryFilterMethodInfo =
                typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                    e.Name == nameof(EntityFrameworkQueryableExtensions.IgnoreQueryFilters));

            if (ignoreQueryFilterMethodInfo is null)
            {
                throw new Exception();
            }
            
            var queryable = ignoreQueryFilterMethodInfo
                .MakeGenericMethod(entityType)
                .Invoke(null, [set]);

            if (queryable is null)
            {
                throw new Exception();
            }

            var methodInfo = typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                e.Name == "FirstOrDefaultAsync" && e.GetParameters().Length == 3);

            if (methodInfo is null)
            {
                throw new Exception();
            }

            var p = Expression.Parameter(entityType, "e");
            // Builds the predicate e => e.Number == number, which requires the entity type to
            // expose a Number property.
            var e = Expression.Lambda(Expression.Equal(Expression.Property(p, "Number"), Expression.Constant(number)), p);

            var result = await methodInfo
                .MakeGenericMethod(entityType)
                .InvokeAsync<object?>(null, queryable, e, token);

            // Unlike the id lookup, a missing row throws here, and the not-found case is reported
            // through the Error message below instead of returning null.
            if (result is null)
            {
                throw new Exception();
            }

            return (IHaveNumber)result;
        }
        catch (Exception ex)
        {
            // Every failure, including the not-found case, becomes an Error whose text is
            // formatted from the type name and the number.
            throw new Error(string.Format(Lang.Failed_to_find__0__with_number__1_, entityType.Name, number), ex);
        }
    }

    /// <summary>
    /// Counts the rows of a kind chosen at run time, optionally bypassing global query filters.
    /// </summary>
    public static async Task<int> CountAsync(this DbContext db, EntityKind entityKind, bool ignoreQueryFilters,
        CancellationToken token)
    {
        try
        {
            var setMethod = db.GetType()
                .GetMethods()
                .FirstOrDefault(e => e.Name == nameof(DbContext.Set) && e.IsGenericMethodDefinition &&
                                     e.GetParameters().Length == 0);

            var set = setMethod?.MakeGenericMethod(entityKind.Type()).Invoke(db, null);

            if (set is null)
            {
                throw new Exception();
            }

            // When ignoreQueryFilters is false, the DbSet itself is counted, so global query
            // filters still apply.
            var queryable = set;

            if (ignoreQueryFilters)
            {
                var ignoreQueryFilterMethodInfo =
                    typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                        e.Name == "IgnoreQueryFilters");

                if (ignoreQueryFilterMethodInfo is null)
                {
                    throw new Exception();
                }

                queryable = ignoreQueryFilterMethodInfo
                    .MakeGenericMethod(entityKind.Type())
                    .Invoke(null, [set]);
            }

            if (queryable is null)
            {
                throw new Exception();
            }

            // The two-parameter CountAsync is the overload that takes a source and a token, with
            // no predicate.
            var countMethodInfo =
                typeof(EntityFrameworkQueryableExtensions).GetMethods().FirstOrDefault(e =>
                    e.Name == nameof(EntityFrameworkQueryableExtensions.CountAsync) && e.GetParameters().Length == 2);

            if (countMethodInfo is null)
            {
                throw new Exception();
            }

            return await countMethodInfo
                .MakeGenericMethod(entityKind.Type())
                .InvokeAsync<int>(null, queryable, token);
        }
        catch (Exception ex)
        {
            // Any failure, including reflection lookups that come back empty, is rethrown as an
            // Error that names the kind.
            throw new Error(string.Format(Lang.Failed_to_count__0_, entityKind.GetName()), ex);
        }
    }
    
    
    /// <summary>
    /// Keeps the permissions granted by the given membership whose action matches. A request for
    /// Security also accepts Read grants: with entityAction Security, a Read permission whose
    /// GrantorId equals organizationMembershipId passes, while one with any other action besides
    /// Security is dropped.
    /// </summary>
    public static IEnumerable<Permission> Where(this IEnumerable<Permission> source,
        long organizationMembershipId, EntityAction entityAction)
    {
        return source
            .Where(e =>
            {
                // Permissions granted by any other membership are excluded before the action is
                // checked.
                var isOwned = e.GrantorId == organizationMembershipId;

                if (!isOwned)
                {
                    return false;
                }

                return entityAction == EntityAction.Security
                    ? e.Action is EntityAction.Read or EntityAction.Security
                    : e.Action == entityAction;
            });
    }

    public static async Task<int> CountAsync(this IQueryable<Permission> source,
        long? organizationMembershipId,
        EntityKind entity, CancellationToken token)
    {
        // Runs as a single database count of the Security permissions that this membership granted
        // for the given entity kind.
        return await source.CountAsync(e =>
            e.GrantorId == organizationMembershipId &&
            e.Entity == entity &&
            e.Action == EntityAction.Security, token);
    }
}
