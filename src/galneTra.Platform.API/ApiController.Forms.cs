using System.Linq.Expressions;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using Lang = galneTra.Platform.Standard.Lang;
using Humanizer;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.API;

/// <summary>
/// Represents the constructs controller.
/// </summary>
/// <typeparam name="T">The type of the entity.</typeparam>
/// <typeparam name="TModel">The type of the model.</typeparam>
/// <typeparam name="TCreateForm">The type of the create form.</typeparam>
/// <typeparam name="TUpdateForm">The type of the update form.</typeparam>
/// <typeparam name="TController">The type of the controller.</typeparam>
/// <seealso cref="ApiController{T, TModel, TController}" />
public abstract class ApiController<T, TModel, TCreateForm, TUpdateForm, TController> : ApiController<T, TModel, TController>
    where T : class, IRootEntity, IHaveId
    where TModel : TCreateForm
    where TCreateForm : TUpdateForm
    where TUpdateForm : Model
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ApiController{T, TModel, TCreateForm, TUpdateForm, TController}"/> class.
    /// </summary>
    /// <param name="factory">The factory.</param>
    protected ApiController(Factory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Asynchronously counts the entities that match the specified search filter.
    /// </summary>
    /// <typeparam name="TSearchFilter">The type of the search filter.</typeparam>
    /// <param name="searchFilter">The search filter to apply. This parameter determines which entities are included in the count.</param>
    /// <returns>Returns <see cref="IActionResult"/></returns>
    protected async Task<IActionResult> CountAsync<TSearchFilter>(TSearchFilter searchFilter)
        where TSearchFilter : SearchFilter<T> // use a generic type to preserve filter type if needed
    {
        // validate access to the search
        await EnsureCanRead(searchFilter);

        // The statistic name is built from the localized "Total" label and the pluralized entity
        // type name, so a type named Student yields a label ending in "Students".
        var total = new StatisticValue
        {
            Name = $"{Lang.Total} {typeof(T).GetName().Pluralize()}"
        };
        // The same token is used for the count, so a client disconnect cancels the database query
        // instead of letting it run to completion.
        var cancellationToken = _httpContext.RequestAborted;
        // Count with the same FilterBy as the query
        total = total with { Value = await _repository.Of<T>(true).CountAsync(searchFilter.FilterBy, cancellationToken) };
        // always serve 200 status with data
        return OkAt(total);
    }

    /// <summary>
    /// Asynchronously updates an entity with the specified identifier using the provided update form and optional
    /// callback.
    /// </summary>
    /// <remarks>If a callback is supplied, it is executed in addition to the update operation. The callback
    /// method runs as part of the same asynchronous operation as the update. Ensure the entity exists and the update
    /// form is valid to avoid exceptions.</remarks>
    /// <param name="id">The unique identifier of the entity to update.</param>
    /// <param name="updateForm">The form containing the updated values for the entity. Must not be null.</param>
    /// <param name="callback">An optional asynchronous callback that receives the updated entity and form. Can be null. The callback can
    /// return an <see cref="IActionResult"/> to override the method's result.</param>
    /// <returns>Returns a <see cref="Task{IActionResult}"/> representing the asynchronous update operation.</returns>
    protected Task<IActionResult> UpdateAsync(long id, TUpdateForm updateForm, Func<T, TUpdateForm, Task<IActionResult>>? callback = null)
    {
        // The repository applies the update form and then calls this delegate with the updated
        // entity, so access and rule checks below see the new values rather than the stored ones.
        return _repository.UpdateAsync<TUpdateForm, TModel>(id, updateForm,
            _httpContext.RequestAborted, async (entity, model) =>
            {
                // validate access to the entity and its updated values
                await EnsureCanWrite(entity);
                // validate the business entity rules for the entity and its updated values
                var validation = await _rules.ValidateAsync(entity, entity.Id, _httpContext.RequestAborted);
                // A failed rule validation is returned as the action result, so the callback never
                // runs for an entity that breaks a business rule.
                if (validation.IsFailure())
                {
                    // The validation result itself becomes the response, carrying the rule
                    // failures back to the caller.
                    return validation;
                }
                // The callback is optional; without it the update ends with a plain Ok once access
                // and rules pass.
                if (callback is not null)
                {
                    // run the callback - if exists
                    // after the entity has been updated
                    var result = await callback(entity, model);
                    // Whatever the callback returns replaces the default Ok, so a callback can
                    // shape or override the response.
                    return result;
                }
                // Reached only when validation passed and no callback was supplied.
                return Ok;
            });
    }

    /// <summary>
    /// Asynchronously retrieves a sequence of models matching the specified search filter criteria.
    /// </summary>
    /// <typeparam name="TSearchFilter">The type of the search filter to apply when querying entities. Must derive from <see cref="SearchFilter"/>.</typeparam>
    /// <param name="searchFilter">The filter criteria used to select entities from the source. Cannot be null.</param>
    /// <param name="filterBy">A predicate for filtering entities. Only entities that match this condition are included in the
    /// result.</param>
    /// <param name="orderBy">An optional function that reorders the filtered entities. If null, the original order is preserved.</param>
    /// <returns>An asynchronous enumerable of models of type <typeparamref name="TModel"/> that match the specified criteria.</returns>
    protected new IAsyncEnumerable<TModel> Query<TSearchFilter>(TSearchFilter searchFilter, Expression<Func<T, bool>> filterBy, Func<IQueryable<T>, IQueryable<T>>? orderBy = null)
        where TSearchFilter : SearchFilter
    {
        // Hides the base overload so derived controllers get results projected to TModel without
        // naming the model type at each call.
        return base.Query<TModel>(searchFilter, filterBy, orderBy);
    }

    /// <summary>
    /// Asynchronously queries for entities based on the specified search filter and returns a sequence of matching
    /// entities.
    /// </summary>
    /// <typeparam name="TSearchFilter">The type of the search filter used to filter entities.</typeparam>
    /// <param name="searchFilter">The search filter that defines the criteria for querying entities. This parameter must not be null.</param>
    /// <returns>An asynchronous enumerable that yields entities of type <typeparamref name="T"/> matching the provided search
    /// filter.</returns>
    protected new IAsyncEnumerable<T> Query<TSearchFilter>(TSearchFilter searchFilter)
        where TSearchFilter : SearchFilter<T> // use a generic type to preserve filter type if needed
    {
        // ensure the filter keeps FilterBy/OrderBy from the original
        SearchFilter<T> typed = ((SearchFilter<T>)searchFilter) with { };
        // The filter is copied with an empty "with" expression, and FilterBy and OrderBy are
        // assigned again so the copy carries the caller's expressions before it is handed to the
        // base query.
        typed.FilterBy = searchFilter.FilterBy;
        typed.OrderBy = searchFilter.OrderBy;
        // The "as" cast yields null if the copy is not a TSearchFilter, so the base query receives
        // the same filter type it was given only when the record copy keeps that runtime type.
        return base.Query(typed as TSearchFilter);
    }

    /// <summary>
    /// Queries the data source using the specified paging, filtering, and ordering options.
    /// </summary>
    /// <param name="pagingFilter">The paging filter that specifies the sorting and pagination parameters to apply to the query.</param>
    /// <param name="filterBy">An optional predicate used to filter the entities. If null, no filtering is applied.</param>
    /// <param name="orderBy">An optional function to customize the ordering of the query results. If null, ordering is determined by the
    /// paging filter.</param>
    /// <returns>An <see cref="IQueryable{T}"/> representing the query with the applied filtering, ordering, and paging.</returns>
    protected new IQueryable<T> Query(PagingFilter pagingFilter, Expression<Func<T, bool>>? filterBy = null, Func<IQueryable<T>, IQueryable<T>>? orderBy = null)
    {
        // Hides the base overload only to expose it through this generic shape; filtering,
        // ordering and paging behaviour come from the base implementation.
        return base.Query(pagingFilter, filterBy, orderBy);
    }

    /// <summary>
    /// Asynchronously returns id of the <see cref="Organization"/>
    /// from entity kind and id.
    /// </summary>
    protected async Task<long?> GetOrganizationId(EntityKind? entityKind, long? entityId)
    {
        // Without both a kind and an id there is nothing to look up, so the result is null rather
        // than an error.
        if (entityKind is null || entityId is null)
        {
            return default;
        }
        // The definition for the kind supplies the lookup; kinds without an id-based resolver give
        // null.
        var definition = Definition(entityKind);
        // ensure the entity is resolvable and has id to find it
        if (definition.GetOrganizationById is null)
        {
            return default;
        }
        // The resolver receives the raw database context and the request token, so it can query by
        // id without loading the entity.
        return await definition.GetOrganizationById(
            entityId, _repository.Db(), _httpContext.RequestAborted);
    }

    /// <summary>
    /// Asynchronously returns id of the <see cref="Organization"/>
    /// from <see cref="IRootEntity"/>.
    /// </summary>
    protected async Task<long?> GetOrganizationId(IRootEntity? entity)
    {
        // A null entity has no organization; null is returned rather than throwing.
        if (entity is null)
        {
            return default;
        }
        var definition = Definition(entity);
        // ensure the entity is resolvable
        if (definition.GetOrganization is null)
        {
            return default;
        }
        // The resolver works on the loaded entity, for kinds whose organization is reached through
        // related data.
        return await definition.GetOrganization(entity,
            _repository.Db(), _httpContext.RequestAborted);
    }

    /// <summary>
    /// Asynchronously returns id of the <see cref="Organization"/>
    /// from resolvable entity id.
    /// </summary>
    protected Task<long?> GetOrganizationId<TIRootEntity>(long? entityId)
        where TIRootEntity : IRootEntity
    {
        // The entity kind is taken from the generic type, so callers pass only the id.
        var entityKind = typeof(TIRootEntity).Kind();
        // Shares the null handling of the kind-and-id overload: a null id gives null.
        return GetOrganizationId(entityKind, entityId);
    }

    /// <summary>
    /// Asynchronously returns id of the <see cref="Organization"/>
    /// from resolvable entity id.
    /// </summary>
    protected Task<long?> GetOrganizationId(long? entityId)
    {
        // resolve from main controller entity type
        return GetOrganizationId<T>(entityId);
    }
}
