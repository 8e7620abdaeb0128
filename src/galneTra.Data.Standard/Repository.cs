/*
 * Wraps an EF Core DbContext as a generic repository for root entities that carry an Id, CreatedOn
 * and DeletedOn. It turns adds, updates, soft and hard deletes and lookups into IActionResult
 * values, or into thrown Error objects for missing rows. AddAsync<TModel>, for example, turns on
 * tracking, runs BeforeAdd interceptors, saves through SaveAsync, then reloads the row as a model
 * with tracking off. The DbContext's change-tracker settings are shared state: WithTracking,
 * WithoutTracking, WithLazyLoading and the constructors change them in place for every later query
 * on that context, including repositories that Of hands out over the same context.
 * UpdateEntityContext collects property assignments and applies them to tracked or freshly loaded
 * rows before a single save.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.Json;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Telemetry;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Storage;
using Error = galneTra.Platform.Standard.Models.Error;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Data.Standard;

/// <inheritdoc cref="IRepository{TEntity}" />
public class Repository<TEntity> : BaseAPI, IRepository<TEntity>, IAsyncEnumerable<TEntity> where TEntity : class, IRootEntity, IHaveId
{
    /// <summary>
    /// The one context that every query and save here goes through. Its ChangeTracker settings are
    /// changed in place, so they persist across calls and across every repository built over the
    /// same context.
    /// </summary>
    private readonly DbContext _db;
    /// <summary>
    /// Resolved on first use by EnsureAddInterceptors, then run in sequence before each add.
    /// </summary>
    private readonly Lazy<IEnumerable<RepositoryInterceptor<TEntity>>> _interceptors;
    /// <summary>
    /// Created on first use. It records creations, updates and deletes.
    /// </summary>
    private readonly Lazy<ITelemetry>? _lazyTelemetry;

    /// <summary>
    /// This repository gets its own context from the factory and disposes it in Dispose or
    /// DisposeAsync.
    /// </summary>
    public Repository(Factory factory) : base(factory)
    {
        _db = factory.New<DbContext>();
        _db.ChangeTracker.LazyLoadingEnabled = false; //By default, lazy loading is disabled which means all related entities must be eagerly loaded or explicitly loaded using collection.Ref().LoadAsync() or reference.Ref().LoadAsync()
        // With auto-detection off, edits to properties of tracked entities are not seen by
        // SaveChanges or HasChanges until DetectChanges runs or WithTracking turns auto-detection
        // back on.
        _db.ChangeTracker.AutoDetectChangesEnabled = false;
        _lazyTelemetry = new Lazy<ITelemetry>(factory.New<ITelemetry>);
        _interceptors = new Lazy<IEnumerable<RepositoryInterceptor<TEntity>>>(factory.NewOrDefault<IEnumerable<RepositoryInterceptor<TEntity>>>);
    }

    /// <summary>
    /// Used by Of to wrap an already open context for another entity type. Because the same
    /// settings are applied again, building one resets lazy loading and auto-detection on the
    /// shared context.
    /// </summary>
    private Repository(DbContext context, Factory factory) : base(factory)
    {
        _db = context;
        _db.ChangeTracker.LazyLoadingEnabled = false; //By default, lazy loading is disabled which means all related entities must be eagerly loaded or explicitly loaded using collection.Ref().LoadAsync() or reference.Ref().LoadAsync()
        _db.ChangeTracker.AutoDetectChangesEnabled = false;
        _lazyTelemetry = new Lazy<ITelemetry>(factory.New<ITelemetry>);
        _interceptors = new Lazy<IEnumerable<RepositoryInterceptor<TEntity>>>(factory.NewOrDefault<IEnumerable<RepositoryInterceptor<TEntity>>>);
    }

    /// <inheritdoc />
    public ValueTask DisposeAsync()
    {
        // Disposes the context even when Of handed it in. A repository that shares a context must
        // therefore not be disposed while the owner still needs it.
        return _db.DisposeAsync();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Same ownership rule as DisposeAsync: the context goes with the repository.
        _db.Dispose();
    }

    /// <inheritdoc />
    public IQueryable<TEntity> Query(int? skip, int? take, Expression<Func<TEntity, bool>>? filterExpression = null, Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null)
    {
        (skip, take) = Normalize(skip, take);
        // Skip and take have passed through Normalize, and both are dereferenced with .Value
        // below, so Normalize is relied on to return non-null numbers.
        IQueryable<TEntity> queryable = _db.Set<TEntity>().AsQueryable();
        if (filterExpression != null)
            queryable = queryable.Where(filterExpression);
        // With no order given, rows come newest first by CreatedOn. A custom order replaces this
        // default entirely. Ordering before Skip/Take keeps page boundaries stable.
        queryable = orderExpression == null
            ? queryable.OrderByDescending(e => e.CreatedOn)
            : orderExpression(queryable);
        // Paging is applied last, so it counts rows after filtering and ordering. With skip 20 and
        // take 10, rows 21 to 30 of the ordered result are returned.
        queryable = queryable.Skip(skip!.Value).Take(take!.Value);
        return queryable;
    }

    /// <inheritdoc />
    public IQueryable<TEntity> Query(SearchFilter queryFilter, Expression<Func<TEntity, bool>>? filterExpression = null, Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null)
    {
        return Query(queryFilter.Skip, queryFilter.Take, filterExpression, orderExpression);
    }

    /// <inheritdoc />
    public IQueryable<TEntity> Query(Expression<Func<TEntity, bool>>?
        filterExpression = null, Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null)
    {
        // Unpaged form of the query above, with the same default CreatedOn-descending order.
        IQueryable<TEntity> queryable = _db.Set<TEntity>().AsQueryable();
        if (filterExpression != null)
            queryable = queryable.Where(filterExpression);
        queryable = orderExpression == null
            ? queryable.OrderByDescending(e => e.CreatedOn)
            : orderExpression(queryable);
        return queryable;
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<TReturn> Query<TReturn>(int? skip, int? take, Expression<Func<TEntity, bool>>? filterExpression = null, Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null, [EnumeratorCancellation] CancellationToken token = default) where TReturn : Model
    {
        // Runs the paged query synchronously on the context and maps each row to TReturn as it is
        // yielded, so mapping happens one row at a time.
        using var enumerator = this.Query(skip, take, filterExpression, orderExpression).GetEnumerator();
        while (enumerator.MoveNext())
        {
            var entity = enumerator.Current;
            // The token is checked after a row has been read but before it is mapped. A cancelled
            // token ends the sequence quietly instead of throwing.
            if (token.IsCancellationRequested)
                break;
            yield return Map<TReturn>(entity);
        }

        // The only await in the method. It keeps this an async iterator; no asynchronous work
        // takes place.
        await Task.CompletedTask;
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<TReturn> Query<TReturn>(SearchFilter queryFilter,
        Expression<Func<TEntity, bool>>? filterExpression = null, Func<IQueryable<TEntity>, IQueryable<TEntity>>?
            orderExpression = null, [EnumeratorCancellation] CancellationToken token = default)
        where TReturn : Model
    {
        // Forwards the token so that cancellation reaches the inner loop.
        await foreach (var model in Query<TReturn>(queryFilter.Skip, queryFilter.Take, filterExpression, orderExpression, token))
        {
            yield return model;
        }
    }


    /// <inheritdoc />
    public T Attach<T>(T entity) where T : IHaveId
    {
        // An Id of 0 marks a new row, so the entry becomes Added and is inserted. Any other Id
        // becomes Modified, with the Id itself excluded from the update: an entity with Id 5
        // writes all its other properties to row 5.
        if (entity.Id == 0)
        {
            entity.Id = 0;
            _db.Entry(entity).State = EntityState.Added;
        }
        else
        {
            _db.Entry(entity).State = EntityState.Modified;
            _db.Entry(entity).Property("Id").IsModified = false;
        }

        return entity;
    }

    /// <inheritdoc />
    public async Task<IActionResult> UpsertAsync<TModel>(TEntity entity, CancellationToken token) where TModel : Model
    {
        // A lookup by Id picks the path: no row means AddAsync (insert), an existing row means
        // UpdateAsync.
        var existingEntity = await FirstOrDefaultAsync(entity.Id, token);
        return existingEntity == null 
            ? await this.AddAsync<TModel>(entity, token) 
            : await this.UpdateAsync<TModel>(entity, token);
    }

    /// <inheritdoc />
    public async Task<IActionResult> AddAsync<TCreateForm, TModel>(TCreateForm form, CancellationToken token, Func<TEntity, Task<IActionResult>>? callback = null, Func<(IActionResult, TEntity), Task<IActionResult>>? onSucceeded = null, Func<(IActionResult, TEntity), Task<IActionResult>>? onFailed = null)
        where TCreateForm : Model where TModel : Model
    {
        // Stays null until mapping, so a failure before that passes a null entity to onFailed.
        TEntity? entity = default;
        try
        {
            WithTracking();
            if (form == null)
            {
                // A null form is reported as an error; onFailed receives it with a null entity.
                var notFoundResult = Error(null, $"{Lang.AddAsync__0__is_null.Replace("{0}", typeof(TEntity).Kind().GetName())}");
                return onFailed != null
                    ? await onFailed((notFoundResult, null!))
                    : notFoundResult;
            }

            // The form is mapped onto a new entity. From here on, failures pass this entity to
            // onFailed.
            entity = Map<TEntity>(form!)!;
            if (callback != null)
                try
                {
                    var onPatchedResult = await callback(entity);
                    // Only a failure or a CreatedResult ends the method here. Any other result,
                    // such as a plain Ok, falls through to the normal add and save below.
                    switch (onPatchedResult)
                    {
                        case { } when onPatchedResult.IsFailure():
                        case CreatedResult:
                        {
                            // An ok CreatedResult means the callback produced the row itself. The
                            // repository then skips Add and SaveAsync and only runs interceptors
                            // before onSucceeded. Without onSucceeded, the callback's result is
                            // returned unchanged.
                            if (onSucceeded != null && onPatchedResult.IsOk())
                            {
                                await this.EnsureAddInterceptors(entity, token);
                                return await onSucceeded((onPatchedResult, entity));
                            }

                            return onPatchedResult;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by the callback are reported with the form's id and passed
                    // to onFailed together with the mapped entity.
                    var sysError = ex.Error($"{Lang.Error_adding__0__with_id__1_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{form!.Id}")}");
                    return onFailed != null
                        ? await onFailed((sysError, entity))
                        : sysError;
                }

            //if the model has an account id, ensure that the account id is set
            if (typeof(TEntity).Implement<IHaveAccount>() && ((IHaveAccount<long>)entity).AccountId.IsEmpty())
                ((IHaveAccount<long>)entity).AccountId = _factory.New<Account>().Id;

            //add the entity to the database context
            await this.Add(entity!, token);

            //save the entity to the database
            var saveResult = await SaveAsync(token);
            // A failed save is returned, or passed through onFailed, before any reload is tried.
            if (saveResult.IsFailure())
                return onFailed != null
                    ? await onFailed((saveResult, entity))
                    : saveResult;

            //return the created entity
            var uri = (string)(Id)entity.Id;
            // The Id is read after the save, when EF Core has written back any store-generated
            // key. The row is then reloaded as TModel with tracking and lazy loading turned off,
            // and that setting stays on the shared context.
            var model = await WithLazyLoading(false).FirstAsync<TModel>(entity.Id, token);
            saveResult = CreatedAt(uri, model);

            // A failing onSucceeded goes to onFailed, and a CreatedResult from it replaces the
            // default. Any other result is ignored and the CreatedAt result is returned.
            if (onSucceeded != null)
            {
                var succeededResult = await onSucceeded((saveResult, entity));
                if (succeededResult.IsFailure())
                    return onFailed != null
                        ? await onFailed((succeededResult, entity))
                        : succeededResult;

                if (succeededResult is CreatedResult)
                    return succeededResult;
            }

            //return the saved entity
            return saveResult;
        }
        catch (Exception ex)
        {
            // Also catches the Error thrown by an aborting interceptor inside Add, as well as
            // failures from SaveAsync or the reload.
            var sysError = ex.Error($"{Lang.Error_adding__0__with_id__1_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{form?.Id}")}");
            return onFailed != null
                ? await onFailed((sysError, entity))
                : sysError;
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> AddAsync<TModel>(TEntity entity, CancellationToken token) where TModel : Model
    {
        try
        {
            WithTracking();
            // A null entity gives a BadRequest error instead of an exception.
            if (entity == null)
                return new Error(HttpStatusCode.BadRequest, $"{Lang.AddAsync__0__is_null.Replace("{0}", typeof(TEntity).Kind().GetName())}");

            // Add runs the interceptors first. An aborting interceptor throws, and the catch below
            // turns that into an error result.
            await Add(entity, token);
            // A failed save is returned before the reload below.
            var saveResult = await SaveAsync(token);
            if (saveResult.IsFailure())
                return saveResult;
            var uri = (string)(Id)entity.Id;
            // Reloads with tracking and lazy loading turned off, like the form overload, so the
            // response reflects what was stored.
            var model = await WithLazyLoading(false).FirstAsync<TModel>(entity.Id, token);
            return CreatedAt(uri, model);
        }
        catch (Exception ex)
        {
            return ex.Error($"{Lang.Error_adding__0__with_id__1_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{entity?.Id}")}");
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> AddAsync(TEntity entity, CancellationToken token)
    {
        try
        {
            if (entity is null)
                return new Error(HttpStatusCode.BadRequest, $"{Lang.AddAsync__0__is_null.Replace("{0}", typeof(TEntity).Kind().GetName())}");
            
            await Add(entity, token);
            var saveResult = await SaveAsync(token);
            // Only the id goes into the result; there is no reload. This overload does not call
            // WithTracking itself, but Add does.
            return saveResult.IsOk() 
                ? CreatedAt((Id)entity.Id) 
                : saveResult;
        }
        catch (Exception ex)
        {
            return ex.Error($"{Lang.Error_adding__0__with_id__1_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{entity?.Id}")}");
        }
    }

    /// <inheritdoc />
    public async Task Add(TEntity entity, CancellationToken token)
    {
        // Interceptors run before the entity enters the set. An abort throws, so nothing is added.
        await EnsureAddInterceptors(entity, token);
        WithTracking();
        Set().Add(entity);
        // Creation is recorded when the entity is added, before any save, so a later failed save
        // still leaves it recorded.
        _lazyTelemetry.Value.Created(entity);
    }

    /// <inheritdoc />
    public async Task<IActionResult> AddAsync(IEnumerable<TEntity> entities, CancellationToken token)
    {
        // Materialized once, so the source sequence is not enumerated twice.
        var enumerable = entities as TEntity[] ?? entities.ToArray();
        await Add(enumerable, token);
        return await SaveAsync(token);
    }

    /// <inheritdoc />
    public async Task Add(IEnumerable<TEntity> entities, CancellationToken token)
    {
        // Interceptors run per entity. If one aborts, the entities before it are already in the
        // context, unsaved. This overload does not call WithTracking.
        foreach (var entity in entities)
        {
            await EnsureAddInterceptors(entity, token);
            _db.Add(entity);
        }
    }

    /// <inheritdoc />
    public void Add(IEnumerable<TEntity> entities, Func<TEntity, bool> condition)
    {
        // AddRange evaluates the condition as it enumerates. No interceptors run and nothing is
        // saved here.
        _db.AddRange(entities.Where(condition));
    }

    /// <inheritdoc />
    public async Task EnsureAddInterceptors(TEntity entity, CancellationToken token)
    {
        if (entity is null)
            return;

        // One event-args instance is shared by all interceptors, so each one sees what earlier
        // ones set on it.
        RepositoryInterceptorEventArgs<TEntity> eventArgs = new(this, entity);
        foreach (var inter in this._interceptors.Value)
        {
            await inter.BeforeAdd(eventArgs, token);
            // The first abort stops the chain and throws the Error that the interceptor stored, so
            // later interceptors do not run.
            if (eventArgs.Aborted)
                throw eventArgs.Error!;
        }
    }
    
    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync<TUpdate, TModel>(long? id, JsonPatchDocument<TUpdate> patchDocument, CancellationToken token, Func<TEntity, TUpdate, Task<IActionResult>>? callback = null) where TUpdate : Model where TModel : Model
    {
        // Any exception inside the lambda becomes an error result that names the entity type and
        // the id.
        return await HandleUpdateError(id, async () =>
        {
            // An empty patch is rejected before anything is loaded.
            if (patchDocument.Operations.Any() is false)
                return Error(null, $"{Lang.Update_document_is_empty_}");

            WithTracking();
            // Only the first operation whose path is exactly "/Id" is removed. The comparison is
            // case-sensitive, so "/id" stays.
            if (patchDocument.Operations.Any(e => e.path == "/Id"))
                patchDocument.Operations.Remove(patchDocument.Operations.First(e => e.path == "/Id"));
            foreach (var operation in patchDocument.Operations)
            {
                // Every remaining path ending in "Id", such as "/AccountId", has its value rebuilt
                // as an Id from a string. A non-string value fails the cast, and HandleUpdateError
                // reports it.
                if(operation.path.EndsWith("Id"))
                    operation.value = new Id((string)operation.value!);
            }
            
            // Loaded with tracking and lazy loading on. FirstAsync throws a not-found Error when
            // no row matches.
            var entry = await WithLazyLoading().FirstAsync(id, token);
            //if the model has an account
            if (entry is IUserEntity<Account> user && !user.Account.AddressId.IsEmpty() && user.Account.Address == null)
                user.Account.Address = await Of<Address>().FirstOrDefaultAsync(user.Account.AddressId, token); 
            
            // The entity goes to the update form, the patch is applied to the form, and the form
            // is mapped back. Patch paths therefore address form properties, and only what the
            // form maps reaches the entity.
            var updateForm = Map<TUpdate>(entry);
            // Errors raised while applying the patch are logged and break into an attached
            // debugger.
            var differ = new Differ<TUpdate>(_factory.NewOrDefault<JsonSerializerOptions>(), Lang.Culture, exception =>
            {
                _logger.Error(exception);
                Debugger.Break();
            });
            updateForm = differ.ApplyPatch(updateForm!, patchDocument);
            _mapper.Map(updateForm, entry);
            // The callback sees the patched entity and form. A failure or CreatedResult returns
            // without saving, but the patched values remain on the tracked entity in the context.
            if (callback != null)
            {
                var result = await HandleUpdateError(id, () => callback(entry, updateForm));
                if (result.IsFailure() || result is CreatedResult)
                    return result;
            }

            // Saves the tracked entity and returns it reloaded as TModel.
            return await UpdateAsync<TModel>(entry, token);
        });
    }

    /// <inheritdoc />
    public Task<IActionResult> UpdateAsync<TUpdate, TModel>(long? id, TUpdate updateForm, CancellationToken token, Func<TEntity, TUpdate, Task<IActionResult>>? callback = null) where TUpdate : Model where TModel : Model
    {
        // Same flow as the patch overload, except the given form is mapped straight onto the
        // loaded entity.
        return HandleUpdateError(id, async () =>
        {
            WithTracking();
            var entry = await WithLazyLoading().FirstAsync(id, token);
            //if the model has an account
            if (entry is IUserEntity<Account> user && !user.Account.AddressId.IsEmpty() && user.Account.Address == null)
                user.Account.Address = await Of<Address>().FirstOrDefaultAsync(user.Account.AddressId, token); 

            _mapper.Map(updateForm, entry);
            if (callback != null)
            {
                var result = await HandleUpdateError(id, () => callback(entry, updateForm));
                if (result.IsFailure() || result is CreatedResult)
                    return result;
            }

            return await UpdateAsync<TModel>(entry, token);
        });
    }

    /// <inheritdoc />
    public Task<IActionResult> UpdateAsync<TModel>(long? id, CancellationToken token, Func<TEntity, Task<IActionResult>>? callback = null, Func<TEntity, Task<IActionResult>>? onSucceeded = null) where TModel : Model
    {
        // Loads the entity and runs only the callback; no form is mapped before the save.
        return HandleUpdateError(id, async () =>
        {
            WithTracking();
            var entry = await WithLazyLoading().FirstAsync(id, token);
            //if the model has an account
            if (entry is IUserEntity<Account> user && !user.Account.AddressId.IsEmpty() && user.Account.Address == null)
                user.Account.Address = await Of<Address>().FirstOrDefaultAsync(user.Account.AddressId, token); 

            if (callback != null)
            {
                var result = await HandleUpdateError(id, () => callback(entry));
                if (result.IsFailure() || result is CreatedResult)
                    return result;
            }

            // onSucceeded runs only when the update succeeded. Its failure overrides updateResult,
            // but otherwise updateResult is returned.
            var updateResult = await UpdateAsync<TModel>(entry, token);
            if (updateResult.IsFailure())
                return updateResult;
            if (onSucceeded is not null)
            {
                var succeededResult = await onSucceeded(entry);
                if (succeededResult.IsFailure())
                    return succeededResult;
            }

            return updateResult;
        });
    }

    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync<TUpdate, TModel>(long? id, JsonPatchDocument<TUpdate> patchDocument, CancellationToken token, Func<TEntity, TUpdate, Task<IActionResult>> callback,
        Func<TEntity, Task<IActionResult>> onSucceeded) where TUpdate : Model where TModel : Model
    {
        // The patch update runs first, including its save. Only if it succeeds is the entity
        // reloaded, so onSucceeded sees the saved state. The reload goes through
        // WithLazyLoading(), which turns tracking back on.
        var updateResult = await UpdateAsync<TUpdate, TModel>(id, patchDocument, token, callback);
        if (updateResult.IsFailure())
            return updateResult;

        var entry = await WithLazyLoading().FirstAsync(id, token);
        // The result of onSucceeded replaces the update's own success result.
        return await onSucceeded(entry);
    }

    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync<TModel>(TEntity entity, CancellationToken token) where TModel : Model
    {
        WithTracking();
        // Update marks every property of an already tracked entity as modified. An untracked
        // entity is only attached.
        if (IsTracked(entity))
            _db.Update(entity);
        else
            _db.Attach(entity);

        var updateResult = await SaveAsync(token);
        // On success the update is recorded in telemetry and the reloaded model is returned.
        if (updateResult.IsOk())
        {
            _lazyTelemetry.Value.Updated(entity);
            // After a successful save the row is reloaded with tracking off and returned as
            // TModel.
            var model = await WithLazyLoading(false).FirstAsync<TModel>(entity.Id, token);
            return OkAt(model);
        }

        return updateResult;
    }


    /// <inheritdoc />
    public IUpdateEntityContext<TEntity> Update(long? id)
    {
        // Nothing is loaded now; the context fetches the row by id when its SaveAsync runs.
        return new UpdateEntityContext(this, id);
    }
    
    /// <inheritdoc />
    public IUpdateEntityContext<TEntity> Update(TEntity entity)
    {
        return new UpdateEntityContext(this, entity);
    }
    
    /// <inheritdoc />
    public IUpdateEntityContext<TEntity> Update(IEnumerable<TEntity> entities)
    {
        return new UpdateEntityContext(this, entities);
    }

    /// <inheritdoc />
    public IUpdateEntityContext<TEntity> Update(Expression<Func<TEntity, bool>> filterExpression)
    {
        // The filtered query, with its default CreatedOn order, is only enumerated when the
        // context's SaveAsync runs.
        return new UpdateEntityContext(this, Query(filterExpression, null));
    }

    /// <inheritdoc />
    public IUpdateEntityContext<TEntity2> Of<TEntity2>(long? id) where TEntity2 : class, IRootEntity, IHaveId
    {
        // Builds the update context on a repository over this same context.
        return Of<TEntity2>().Update(id);
    }

    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync(long? id, Action<TEntity> callback, CancellationToken token)
    {
        // Works through a separate repository with its own context, so the caller's tracked
        // entities and settings are untouched. That context is disposed when the method returns.
        await using var renewRepository = (Repository<TEntity>)Of<TEntity>(false);
        renewRepository.WithTracking();
        var entity = await renewRepository.FirstAsync(id, token);
        callback(entity);
        // Changes the callback made to the loaded entity are detected explicitly before saving.
        renewRepository.DetectChanges();
        return await renewRepository.SaveAsync(token);
    }
    
    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync(TEntity entity, CancellationToken token)
    {
        try
        {
            WithTracking();
            // A tracked entity is marked modified in full. An untracked one is walked with
            // TrackGraph, which marks every reachable related entity Modified as well, so those
            // are written too.
            if (IsTracked(entity))
            {
                _db.Set<TEntity>().Update(entity);
            }
            else
            {
                _db.ChangeTracker.TrackGraph(entity, static e => e.Entry.State = EntityState.Modified);
            }
        }
        catch(InvalidOperationException)
        {
            // Breaks into an attached debugger, then rethrows. This failure is not turned into an
            // IActionResult.
            Debugger.Break();
            throw;
        }

        var updateResult = await SaveAsync(token);
        // On success only the id is returned; there is no reload.
        if (updateResult.IsOk())
            return OkAt((Id)entity.Id);

        _lazyTelemetry.Value.Updated(entity);

        return updateResult;
    }

    /// <inheritdoc />
    public async Task<IActionResult> UpdateAsync(IEnumerable<TEntity> entities, CancellationToken token)
    {
        // Each entity is saved on its own. The loop stops at the first failure, and earlier saves
        // stay committed.
        foreach (var entity in entities)
        {
            var result = await UpdateAsync(entity, token);
            if (result.IsFailure())
                return result;
        }

        return Ok;
    }
    
    /// <summary>
    /// Turns any exception from the wrapped work into an error result that names the entity type
    /// and the id.
    /// </summary>
    private async Task<IActionResult> HandleUpdateError(long? id, Func<Task<IActionResult>> func)
    {
        try
        {
            return await func();
        }
        catch (Exception ex)
        {
            return ex.Error($"{Lang.Error_updating__0__with_id__1_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{id}")}");
        }
    }

    /// <inheritdoc />
    public Task<IActionResult> DeleteAsync(IEnumerable<TEntity> entities, CancellationToken token)
    {
        // Materialized as a List so that the List overload below handles it.
        return DeleteAsync(entities.ToList(), token);
    }


    /// <inheritdoc />
    public async Task<IActionResult> DeleteAsync(IQueryable<TEntity> entities, CancellationToken token)
    {
        try
        {
            var utcNow = DateTimeOffset.UtcNow;
            // A single UPDATE runs in the database, bypassing the change tracker, interceptors and
            // telemetry. Every matched row gets the same timestamp, and entities already loaded in
            // the context keep their old DeletedOn.
            await entities.ExecuteUpdateAsync(v => v.SetProperty(v => v.DeletedOn, utcNow), token);
            return Ok;
        }
        catch (Exception ex)
        {
            return ex.Error(null);
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> DeleteAsync(List<TEntity> entities, CancellationToken token)
    {
        WithTracking();
        // Null entries are skipped. Each entity gets its own UtcNow reading, so timestamps can
        // differ slightly within a batch.
        foreach (var entity in entities.Where(e => e != null).ToList())
        {
            entity!.DeletedOn = DateTimeOffset.UtcNow;
            _db.Set<TEntity>().Update(entity);
        }

        // Recorded once per call, however many entities there are, zero included.
        _lazyTelemetry.Value.Deleted<TEntity>();
        return await SaveAsync(token);
    }


    /// <inheritdoc />
    public async Task<IActionResult> DeleteAsync(long? id, CancellationToken token, Func<TEntity, Task<IActionResult>>? callback = null)
    {
        try
        {
            WithTracking();
            // IgnoreQueryFilters finds rows the model's filters would hide, and IgnoreAutoIncludes
            // loads only the row itself.
            var entity = await _db.Set<TEntity>().IgnoreQueryFilters().IgnoreAutoIncludes().FirstOrDefaultAsync(e => e.Id == id, token);
            // A missing or already soft-deleted row returns Ok, so repeating a delete succeeds.
            if (entity is null || entity.DeletedOn is not null)
                return Ok;

            if (callback is not null)
            {
                try
                {
                    // The callback runs before the row is marked. A failure or exception leaves
                    // the row untouched.
                    var result = await callback(entity);
                    if (result.IsFailure())
                        return result;
                }
                catch (Exception ex)
                {
                    return ex.Error($"{Lang.Error_deleting__0__with_id__1__.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{id}")}");
                }
            }

            ((IRootEntity)entity!).DeletedOn = DateTimeOffset.UtcNow;
            // The row is soft-deleted: DeletedOn is set and the tracked entity is updated, not
            // removed.
            _db.Update(entity);
            _lazyTelemetry.Value.Deleted(entity);
            var deleteResult = await SaveAsync(token);
            // A Conflict from SaveAsync is reported as Ok. Any other failure is returned.
            if (deleteResult.IsFailure())
                return deleteResult is Error { Status: HttpStatusCode.Conflict } ? Ok : deleteResult;

            return Ok;
        }
        catch (Exception ex)
        {
            return ex.Error($"{Lang.Error_deleting__0__with_id__1__.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{id}")}");
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> DeleteAsync(long? id, CancellationToken token, Func<TEntity, Task<IActionResult>> callback, Func<TEntity, Task<IActionResult>> onSucceeded)
    {
        // Loaded before the delete so that onSucceeded receives the instance. Auto-includes still
        // apply here. If no row matches, DeleteAsync returns Ok and onSucceeded receives null.
        var entity = await _db.Set<TEntity>().IgnoreQueryFilters().FirstOrDefaultAsync(e => e.Id == id, token);
        var result = await DeleteAsync(id, token, callback);
        if (result.IsFailure())
            return result;

        return await onSucceeded(entity!);
    }

    /// <inheritdoc />
    public async Task<IActionResult> HardDeleteAsync(TEntity entity, CancellationToken token)
    {
        // There is no lookup and no WithTracking. Setting the state to Deleted attaches an
        // untracked entity and deletes it by key on save.
        _db.Entry(entity).State = EntityState.Deleted;
        _lazyTelemetry.Value.Deleted(entity);
        return await SaveAsync(token);
    }

    /// <inheritdoc />
    public async Task<IActionResult> HardDeleteAsync(long id, CancellationToken token)
    {
        try
        {
            WithTracking();
            // Query filters are ignored, so soft-deleted rows can also be removed for good.
            var entity = await _db.Set<TEntity>().IgnoreQueryFilters().IgnoreAutoIncludes().FirstOrDefaultAsync(e => e.Id == id, token);
            // A missing row counts as already deleted.
            if (entity is null)
                return Ok;
            _db.Remove(entity);
            _lazyTelemetry.Value.Deleted(entity);
            return await SaveAsync(token);
        }
        catch (Exception ex)
        {
            return ex.Error(null);
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> HardDeleteAsync(IQueryable<TEntity> entities, CancellationToken token)
    {
        // Each id is deleted through its own lookup and save. The first per-item failure is
        // returned.
        foreach (var entity in entities)
        {
            var result = await HardDeleteAsync(entity.Id, token);
            if (result.IsFailure())
                return result;
        }

        return Ok;
    }

    /// <inheritdoc />
    public async Task<IActionResult> HardDeleteAsync(Expression<Func<TEntity, bool>> filter, CancellationToken token)
    {
        // Query filters are ignored. Each matched row's id goes to HardDeleteAsync(long), which
        // looks the row up again and saves it on its own.
        foreach (var entity in _db.Set<TEntity>().IgnoreQueryFilters().IgnoreAutoIncludes().Where(filter))
        {
            await HardDeleteAsync(entity.Id, token);
        }

        return Ok;
    }

    /// <inheritdoc />
    public IQueryable<TEntity> AsQueryable()
    {
        // The raw set, with no ordering; the model's query filters still apply.
        return _db.Set<TEntity>();
    }

    /// <inheritdoc />
    public IQueryable<TEntity> Where(Expression<Func<TEntity, bool>> expression)
    {
        return Set().Where(expression);
    }

    /// <inheritdoc />
    public async Task<int> CountAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        return await Set().CountAsync(expression, token);
    }

    /// <inheritdoc />
    public async Task<int> CountAsync(CancellationToken token)
    {
        // The model's query filter already leaves out soft-deleted rows (an explicit DeletedOn test here was read as false).
        return await Set().CountAsync(token);
    }
    /// <inheritdoc />
    public async Task<int> CountAsync(EntityKind entityKind, bool ignoreQueryFilters, CancellationToken token)
    {
        // Counting by entity kind is delegated to an extension on the context.
        return await _db.CountAsync(entityKind, ignoreQueryFilters, token);
    }

    /// <inheritdoc />
    public Task<bool> AnyAsync(CancellationToken token)
    {
        return Set().AnyAsync(token);
    }

    /// <inheritdoc />
    public Task<bool> AnyAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        return Set().AnyAsync(expression, token);
    }

    /// <inheritdoc />
    public Task<bool> AnyAsync(long id, in CancellationToken token)
    {
        return Set().AnyAsync(e => e.Id == id, token);
    }

    /// <inheritdoc />
    public Task<bool> AnyAsync(long? id, in CancellationToken token)
    {
        return Set().AnyAsync(e => e.Id == id, token);
    }

    /// <inheritdoc />
    public Task<bool> AllAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        return Set().AllAsync(expression, token);
    }

    /// <inheritdoc />
    public Task<List<TEntity>> ToListAsync(CancellationToken token)
    {
        return Set().AsQueryable().ToListAsync(token);
    }

    /// <inheritdoc />
    public Task<IRootEntity?> FirstOrDefaultAsync(EntityKind entityKind, long? id, CancellationToken token)
    {
        return _db.FirstOrDefaultAsync(entityKind, id, token);
    }

    /// <inheritdoc />
    public async Task<TModel> FirstAsync<TModel>(long? id, CancellationToken token) where TModel : Model
    {
        // Query filters apply. When nothing matches, a not-found Error carrying the id is thrown
        // instead of returning null.
        var potEntity = await Set().FirstOrDefaultAsync(e => e.Id == id, token);
        if (potEntity is not { } entity)
            throw Platform.Standard.Models.Error.NotFound<TEntity>(id!);

        return Map<TModel>(entity);
    }

    /// <inheritdoc />
    public async Task<TModel> FirstAsync<TModel>(Expression<Func<TEntity, bool>> expression, CancellationToken token) where TModel : Model
    {
        var potEntity = await Set().FirstOrDefaultAsync(expression, token);
        if (potEntity is not { } entity)
            throw Platform.Standard.Models.Error.NotFound<TEntity>();

        return Map<TModel>(entity);
    }

    /// <inheritdoc />
    public async Task<TEntity> FirstAsync(long? id, CancellationToken token)
    {
        var potEntity = await Set().FirstOrDefaultAsync(e => e.Id == id, token);
        if (potEntity is not { } entity)
            throw Platform.Standard.Models.Error.NotFound<TEntity>(id);

        return entity;
    }

    /// <inheritdoc />
    public async Task<TEntity> FirstAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        var potEntity = await Set().FirstOrDefaultAsync(expression, token);
        // The expression overload builds its 404 Error inline, with localized title and detail
        // naming the entity type.
        if (potEntity is not { } entity)
            throw new Error
            {
                Title = $"{Lang.Repository_First__0__not_found.Replace("{0}", typeof(TEntity).Kind().GetName())}",
                Detail = $"{Lang.First_No__0__found_with_the_given_criteria.Replace("{0}", typeof(TEntity).Kind().GetName())}",
                Status = HttpStatusCode.NotFound
            };

        return entity;
    }

    /// <inheritdoc />
    public async Task EnsureExistAsync(long? id, CancellationToken token)
    {
        // The loaded entity is discarded; only the not-found throw matters.
        await FirstAsync(id, token);
    }

    /// <inheritdoc />
    public async Task EnsureExistAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        await FirstAsync(expression, token);
    }

    /// <inheritdoc />
    public async Task<TEntity?> FirstOrDefaultAsync(CancellationToken token)
    {
        return await Set().FirstOrDefaultAsync(token);
    }

    /// <inheritdoc />
    public Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> expression, CancellationToken token)
    {
        return Set().FirstOrDefaultAsync(expression, token);
    }

    /// <inheritdoc />
    public Task<TEntity?> FirstOrDefaultAsync(long? id, CancellationToken token)
    {
        return Set().FirstOrDefaultAsync(e => e.Id == id, token);
    }

    /// <inheritdoc />
    public Task<TEntity?> FirstOrDefaultAsync(long id, CancellationToken token)
    {
        return Set().FirstOrDefaultAsync(e => e.Id == id, token);
    }

    /// <inheritdoc />
    public Task<TModel?> FirstOrDefaultAsync<TModel>(long? id, CancellationToken token) where TModel : Model
    {
        // Loads by id, then maps the entity to TModel.
        return FirstOrDefaultAsync(id, token).Then(Map<TModel>, null, token);
    }

    /// <inheritdoc />
    public virtual void Detach<T>(ICollection<T> entities) where T : class, IRootEntity
    {
        foreach (var entity in entities)
        {
            // Only entities the context tracks, matched by Id in the local view, are detached.
            if (IsTracked(entity))
            {
                _db.Entry(entity).State = EntityState.Detached;
            }
        }
    }

    /// <inheritdoc />
    public virtual void Attach<T>(ICollection<T> entities) where T : class, IRootEntity
    {
        foreach (var entity in entities)
        {
            // Untracked entities are attached and then set to Modified, so every property is
            // written on the next save.
            if (!IsTracked(entity))
            {
                _db.Attach(entity);
                _db.Entry(entity).State = EntityState.Modified;
            }
        }
    }

    /// <inheritdoc />
    public virtual DbSet<TEntity> Set()
    {
        return _db.Set<TEntity>();
    }

    /// <inheritdoc />
    public virtual DbSet<T> Set<T>() where T : class
    {
        return _db.Set<T>();
    }

    /// <inheritdoc />
    public IRepository<TEntity2> Of<TEntity2>(bool sameContext = true) where TEntity2 : class, IRootEntity, IHaveId
    {
        // With sameContext, the same entity type returns this very instance, with its settings.
        // Another type gets a new repository over the same context. Otherwise a new factory
        // supplies a separate context, which the caller must dispose.
        if (sameContext)
            return typeof(TEntity) == typeof(TEntity2)
                ? this as IRepository<TEntity2>
                : new Repository<TEntity2>(_db, _factory);

        return new Repository<TEntity2>(_factory.New<Factory>());
    }

    /// <inheritdoc />
    public DbContext Db()
    {
        return _db;
    }

    /// <summary>
    /// Sets tracking on the shared context. Tracking on also turns auto-detection on; tracking off
    /// turns both off.
    /// </summary>
    private IRepository<TEntity> WithTracking(bool asTracking)
    {
        if (asTracking)
        {
            _db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
            _db.ChangeTracker.AutoDetectChangesEnabled = true;
        } 
        else
        {
            _db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            _db.ChangeTracker.AutoDetectChangesEnabled = false;
        }
        // Either way, cascade deletes and orphan removal are deferred until SaveChanges instead of
        // happening as soon as the state changes.
        _db.ChangeTracker.CascadeDeleteTiming = CascadeTiming.OnSaveChanges;
        _db.ChangeTracker.DeleteOrphansTiming = CascadeTiming.OnSaveChanges;
        return this;
    }

    /// <inheritdoc />
    public IRepository<TEntity> WithTracking()
    {
        return WithTracking(true);
    }
    
    /// <inheritdoc />
    public IRepository<TEntity> WithoutTracking()
    {
        return WithTracking(false);
    }

    /// <inheritdoc />
    public IRepository<TEntity> WithLazyLoading(bool lazyLoad = true)
    {
        // Lazy loading and tracking are switched together: true turns tracking on, false turns
        // tracking off.
        WithTracking(lazyLoad);
        _db.ChangeTracker.LazyLoadingEnabled = lazyLoad;
        return this;
    }

    /// <inheritdoc />
    public IIncludableQueryable<TEntity, TP> Include<TP>(Expression<Func<TEntity, TP>> navigationPropertyPath)
    {
        return _db.Set<TEntity>().Include(navigationPropertyPath);
    }

    /// <inheritdoc />
    public IRepository<TEntity> With<TP>(params Expression<Func<TEntity, TP>>[] navigationPropertyPaths)
    {
        foreach (var navigationPropertyPath in navigationPropertyPaths) 
            Include(navigationPropertyPath);
        return this;
    }

    /// <inheritdoc />
    public void Clear()
    {
        // Exceptions from clearing the tracker are ignored.
        try
        {
            _db.ChangeTracker.Clear();
        }
        catch
        {
            // ignored
        }
    }

    /// <inheritdoc />
    public void DetectChanges()
    {
        // Exceptions from change detection are ignored, so a failed scan does not stop the caller.
        try
        {
            _db.ChangeTracker.DetectChanges();
        }
        catch
        {
            // ignored
        }
    }

    /// <inheritdoc />
    public bool HasChanges()
    {
        try
        {
            return _db.ChangeTracker.HasChanges();
        }
        catch
        {
            //ignored
        }

        // When the check itself throws, changes are assumed, so SaveAsync still tries to save.
        return true;
    }
    
    /// <inheritdoc />
    public Disposable OnTracked(Action<TEntity> action)
    {
        return OnTracked<TEntity>(action);
    }

    /// <inheritdoc />
    public Disposable OnTracked<TTrackedEntity>(Action<TTrackedEntity> action)
    {
        // Fires for every entity of type TTrackedEntity that the context starts tracking, whether
        // it came from a query, Add or Attach.
        var handler = new EventHandler<EntityTrackedEventArgs>((_, args) =>
        {
            if (args.Entry.Entity is TTrackedEntity trackedEntity)
                action(trackedEntity);

        });
        _db.ChangeTracker.Tracked += handler;
        // Disposing the result unsubscribes the handler; otherwise it lives as long as the
        // context.
        return new Disposable (() =>
        {
            _db.ChangeTracker.Tracked -= handler;
        });
    }

    /// <inheritdoc />
    public bool IsTracked(TEntity entity)
    {
        try
        {
            // Looks the key up in the set's local view. If the lookup throws, the entity is
            // treated as tracked.
            return _db.Set<TEntity>().Local.FindEntry(entity.Id) is not null;
        }
        catch
        {
            return true;
        }
    }
    
    /// <inheritdoc />
    public bool IsTracked<T>(T entity) where T: class, IRootEntity
    {
        try
        {
            // Scans the local view for a matching Id; an exception also counts as tracked.
            return _db.Set<T>().Local.Any(e => e.Id == entity.Id);
        }
        catch
        {
            return true;
        }
    }

    /// <inheritdoc />
    public async Task<IActionResult> SaveAsync(CancellationToken token)
    {
        // Returns Ok without touching the database when nothing has changed.
        try
        {
            // Check & save
            if (HasChanges())
                await _db.SaveChangesAsync(token);
            return Ok;
        }
        catch (DbUpdateException e) when (e.InnerMost() is SqlException { Number: 2601 })
        {
            // The duplicate values come from the first parenthesis in the driver message. For a
            // message ending "(7, <NULL>).", the text after "(" is cut at ")", split on commas and
            // trimmed, and "<NULL>" is dropped, which leaves ["7"].
            var duplicateValues = e.InnerMost().Message.Split("(", StringSplitOptions.RemoveEmptyEntries)[1].Split(")")[0].Split(",").Select(v => v.Trim()).Except(["<NULL>"]).ToArray();
            return ConflictAt(
                $"{Lang.SaveAsync__0__with_values___1___already_exists_.Replace("{0}", typeof(TEntity).Kind().GetName())?.Replace("{1}", $"{string.Join(", ", duplicateValues)}")}", null);
        }
        catch (DbUpdateException ex) when(ex.InnerMost() is SqliteException { SqliteErrorCode: 6 })
        {
            return Error(Lang.Database_table_is_locked__Please_try_again_later_, ex.InnerMost().Message);
        }
        catch (Exception ex)
        {
            // Any other exception becomes a generic error result.
            return ex.Error(null);
        }
    }

    /// <inheritdoc />
    public async Task<TResult> TransactionAsync<TResult>(Func<Task<TResult>> action, CancellationToken token)
    {
        // The execution strategy may run the delegate more than once after transient failures.
        var strategy = _db.Database.CreateExecutionStrategy();
        var result = new TaskCompletionSource<TResult>();
        await strategy.ExecuteAsync(async () =>
        {
            // A new completion source is made for each attempt, because one can only be completed
            // once. The result therefore reflects the last attempt.
            result = new TaskCompletionSource<TResult>();
            var transaction = default(IDbContextTransaction);
            // On SQLite no explicit transaction is opened; the action runs under the context's
            // default save behaviour.
            if (_db.Database.IsSqlite() is false)
                transaction = await _db.Database.BeginTransactionAsync(token);
            try
            {
                var actionResult = await action();
                if (transaction is not null) await transaction.CommitAsync(token);
                result.SetResult(actionResult);
            }
            catch (Exception ex)
            {
                // Rollback uses CancellationToken.None so that it still runs after the token was
                // cancelled. The rethrow lets the strategy decide whether to retry; if it gives
                // up, ExecuteAsync throws before the result is awaited.
                if (transaction is not null) await transaction.RollbackAsync(CancellationToken.None);
                result.SetException(ex);
                throw;
            }
            finally
            {
                if (transaction is not null) 
                    await transaction.DisposeAsync();
            }
        });
        return await result.Task;
    }

    
    /// <inheritdoc />
    public Task RollbackAsync(CancellationToken token)
    {
        // Does nothing when the context has no current transaction.
        return _db.Database.CurrentTransaction?.RollbackAsync(token) ?? Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task CommitAsync(CancellationToken token)
    {
        // Likewise does nothing without a current transaction.
        return _db.Database.CurrentTransaction?.CommitAsync(token) ?? Task.CompletedTask;
    }
    
    #region implementation of the IReadOnlyRepository<TEntity> 
    
    /// <inheritdoc cref="IEnumerable{T}.GetEnumerator" />
    IEnumerator<TEntity> IEnumerable<TEntity>.GetEnumerator()
    {
        // Enumerates the whole set with no ordering; query filters still apply.
        return _db.Set<TEntity>().AsQueryable().GetEnumerator();
    }
    
    /// <inheritdoc cref="IEnumerable.GetEnumerator" />
    IEnumerator IEnumerable.GetEnumerator()
    {
        return _db.Set<TEntity>().AsQueryable().GetEnumerator();
    }

    /// <summary>Streams the set, so asynchronous queries (AsAsyncEnumerable, ToListAsync) can start from the repository itself.</summary>
    IAsyncEnumerator<TEntity> IAsyncEnumerable<TEntity>.GetAsyncEnumerator(CancellationToken token)
    {
        // Streams rows asynchronously from the set, passing the caller's token.
        return _db.Set<TEntity>().AsAsyncEnumerable().GetAsyncEnumerator(token);
    }

    /// <inheritdoc />
    Type IQueryable.ElementType => _db.Set<TEntity>().AsQueryable().ElementType;
    /// <inheritdoc />
    Expression IQueryable.Expression => _db.Set<TEntity>().AsQueryable().Expression;
    /// <inheritdoc />
    IQueryProvider IQueryable.Provider => _db.Set<TEntity>().AsQueryable().Provider;

    /// <inheritdoc cref="AnyAsync(System.Nullable{long},System.Threading.CancellationToken)" />
    Task<bool> IRepository<TEntity>.AnyAsync(long id, in CancellationToken token)
    {
        // The explicit interface member forwards to the public overload with the same parameters.
        return AnyAsync(id, in token);
    }

    /// <inheritdoc cref="AnyAsync(System.Nullable{long},System.Threading.CancellationToken)" />
    Task<bool> IRepository<TEntity>.AnyAsync(long? id, in CancellationToken token)
    {
        return AnyAsync(id, in token);
    }

    /// <summary>
    /// Holds the repository and either an id or a set of entities. Each Set call records one
    /// property assignment, and SaveAsync applies them all to every target row before a single
    /// save.
    /// </summary>
    private record UpdateEntityContext : IUpdateEntityContext<TEntity>
    {
        private readonly IEnumerable<TEntity>? _entities;
        private readonly long? _id;
        private readonly IRepository<TEntity> _repository;
        /// <summary>
        /// A HashSet, so repeating the same property with the same kind of value collapses into one
        /// entry. IsNull is not part of equality.
        /// </summary>
        private HashSet<PropertyMapValue>? _maps;

        internal UpdateEntityContext(IRepository<TEntity> repository, long? id)
        {
            _repository = repository;
            _id = id;
        }

        internal UpdateEntityContext(IRepository<TEntity> repository, TEntity entity)
        {
            _repository = repository;
            _entities = [entity];
        }

        internal UpdateEntityContext(IRepository<TEntity> repository, IEnumerable<TEntity> entities)
        {
            _repository = repository;
            _entities = entities;
        }
        
        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.Set{TProp}(Expression{Func{TEntity,TProp}}, TProp)"/>
        public IUpdateEntityContext<TEntity> Set<TProp>(Expression<Func<TEntity, TProp>> propertyLambda, TProp value)
        {
            // Created on the first Set call.
            _maps ??= [];
            _maps.Add(new PropertyMapValue { PropertyName = propertyLambda.PropertyName(), Value = value });
            return this;
        }
        
        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.Set{TProp}(Expression{Func{TEntity,TProp}}, TProp)"/>
        public IUpdateEntityContext<TEntity> Set<TProp>(Expression<Func<TEntity, TProp>> propertyLambda, Func<TProp> funcValue)
        {
            _maps ??= [];
            // Storing the result type, with no entity type, tells SaveAsync to call the function
            // without arguments.
            _maps.Add(new PropertyMapValue { PropertyName = propertyLambda.PropertyName(), TFuncEntity = null, TFuncProp = typeof(TProp), Value = funcValue });
            return this;
        }

        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.Set{TProp}(Expression{Func{TEntity,TProp}}, TProp)"/>
        public IUpdateEntityContext<TEntity> Set<TProp>(Expression<Func<TEntity, TProp>> propertyLambda, Func<TEntity, TProp> funcValue)
        {
            _maps ??= [];
            // Storing both types tells SaveAsync to call the function with each source entity.
            _maps.Add(new PropertyMapValue { PropertyName = propertyLambda.PropertyName(), TFuncEntity = typeof(TEntity), TFuncProp = typeof(TProp), Value = funcValue });
            return this;
        }

        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.Set{TProp}(Expression{Func{TEntity,TProp}}, TProp)"/>
        public IUpdateEntityContext<TEntity> Set<TProp>(Expression<Func<TEntity, TProp>> propertyLambda)
        {
            _maps ??= [];
            // No value plus IsNull false tells SaveAsync to copy the property from the source
            // entity. Update(entity).Set(e => e.Name) writes entity.Name onto the row.
            _maps.Add(new PropertyMapValue { PropertyName = propertyLambda.PropertyName(), IsNull = false });
            return this;
        }

        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.Set(System.Linq.Expressions.Expression{System.Func{TEntity,object}}[])"/>
        public IUpdateEntityContext<TEntity> Set(params Expression<Func<TEntity, object>>[] propertyLambdas)
        {
            // Marks each listed property as copy-from-source, like the single-lambda overload,
            // after breaking into an attached debugger.
            Debugger.Break();
            _maps ??= [];
            foreach (var propertyLambda in propertyLambdas)
            {
                _maps.Add(new PropertyMapValue { PropertyName = propertyLambda.PropertyName(), IsNull = false });
            }
            return this;
        }

        /// <summary>
        /// One recorded assignment: the property name, the value or function, and the types
        /// SaveAsync uses to decide how to resolve the value.
        /// </summary>
        private struct PropertyMapValue : IEquatable<PropertyMapValue>
        {
           public string PropertyName { get; set; }
           public Type? TFuncEntity { get; set; }
           public Type? TFuncProp { get; set; }
           public object? Value { get; set; }
           public bool? IsNull { get; set; }

           public override int GetHashCode()
           {
               // IsNull is left out, so two entries that differ only in IsNull count as equal and
               // only the first is kept.
               return HashCode.Combine(PropertyName, TFuncEntity, TFuncProp, Value);
           }

           public bool Equals(PropertyMapValue other)
           {
               return PropertyName == other.PropertyName && TFuncEntity == other.TFuncEntity && TFuncProp == other.TFuncProp && Equals(Value, other.Value);
           }

           public override bool Equals(object? obj)
           {
               return obj is PropertyMapValue other && Equals(other);
           }
        }

        /// <inheritdoc cref="IUpdateEntityContext{TEntity}.SaveAsync(CancellationToken)"/>
        public async Task<IActionResult> SaveAsync(CancellationToken token)
        {
            var repository = _repository;
            // Targets are the given entities, or the single row for _id, which FirstAsync throws
            // for when missing, or nothing at all. With nothing, only the save runs.
            var entities = _entities ??
                           (_id != null
                               ? [await repository.FirstAsync(_id.Value, token)]
                               : []);
            long? firstId = _id;
            foreach (TEntity entity in entities)
            {
                try
                {
                    // Without an id, firstId follows the current entity, so an error message names
                    // the row being processed.
                    if (_id == null) firstId = entity.Id;
                    // Each row is reloaded without tracking (or, when the context already tracks
                    // it, that instance is taken, since a second one could not be attached), then
                    // its entry is obtained, so only the set properties are marked modified.
                    var entry = repository.Db().ChangeTracker.Entries<TEntity>().FirstOrDefault(e => e.Entity.Id == entity.Id)?.Entity
                                ?? await _repository.WithoutTracking().FirstOrDefaultAsync(entity.Id, token);
                    // A row that cannot be found returns an error at once. Changes already applied
                    // to earlier rows stay in the context unsaved. The WithoutTracking lookup
                    // above also leaves the shared context in no-tracking mode.
                    if (entry == null)
                        return new Error(title: $"{Lang.Error_setting__1__Could_not_find_entity_with_id__2_.Replace("{1}", typeof(TEntity).Kind().GetName()).Replace("{2}", $"{entity.Id}")}", detail: null);

                    // A row the context already tracks (added or read earlier in this request) is
                    // set on that instance: a second instance with the same key cannot be attached.
                    var entryEntity = repository.Db().ChangeTracker.Entries<TEntity>().FirstOrDefault(e => e.Entity.Id == entity.Id)
                                      ?? repository.Db().Entry(entry);
                    // The entry's runtime type is used to read copy-from-source properties off the
                    // source entity.
                    var entityType = entry.GetType();
                    // Set must have been called at least once before SaveAsync, because the maps
                    // are dereferenced here.
                    foreach (var map in _maps!)
                    {
                        // Property looks the name up on the entity's model. A name that is not a
                        // mapped property throws InvalidOperationException, which the catch below
                        // handles.
                        var propertyEntry = entryEntity.Property(map.PropertyName);
                        object? value;
                        switch (map.Value)
                        {
                            // Checked first. A Func<TProp> with a reference type, such as
                            // Func<string>, matches through covariance and is called directly. A
                            // value-type one, such as Func<int>, falls through to the reflection
                            // case. Func<TEntity, TProp> never matches here.
                            case Func<object?> tFuncObject:
                                value = tFuncObject();
                                break;
                            case not null when map is { TFuncEntity: null, TFuncProp: not null }:
                                value = map.Value.GetType().GetMethod("Invoke")?.Invoke(map.Value, null);
                                break;
                            case not null when map is { TFuncEntity: not null, TFuncProp: not null }:
                                // Called with the source entity passed to the context, not the
                                // reloaded row.
                                value = map.Value.GetType().GetMethod("Invoke")?.Invoke(map.Value, [entity]);
                                break;
                            case null when entity is not null && map.IsNull == false:
                                // Copy-from-source: reads the same property from the source entity
                                // by reflection.
                                value = entityType.GetProperty(map.PropertyName)?.GetValue(entity);
                                break;
                            default:
                                // Plain values, including an explicit null from Set(lambda, null),
                                // are written as given.
                                value = map.Value;
                                break;
                        }

                        // Marking the property modified makes it be written even when the new
                        // value equals the stored one.
                        propertyEntry.CurrentValue = value;
                        propertyEntry.IsModified = true;
                    }
                }
                catch (InvalidOperationException e)
                {
                    Debugger.Break();
                    // The error names the entity type and the current firstId. Rows processed
                    // earlier keep their applied values in the context unsaved.
                    return new Error(title: $"{Lang.Error_setting__1__Entry_is_null_for_id__2_.Replace("{1}", typeof(TEntity).Kind().GetName()).Replace("{2}", $"{firstId}")}", detail: null);
                }
            }

            // All rows are written in one save, whose result is returned.
            return await repository.SaveAsync(token);
        }
    }
    #endregion
}
