/*
 * Provides a generic base for API controllers over one root entity type, using a repository, a
 * rules service and a notification service that are each created from the factory on first use.
 * Write operations pass the repository a validation callback, which runs an optional caller hook,
 * then the write-permission check, then the rules service, plus success handlers that raise the
 * matching notification. List queries start from a permission-restricted id set, add
 * expression-tree filters, then order and page. Authorization helpers fill the current account and
 * action into membership contexts or copies of search filters.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Models;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Security.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.AspNetCore.JsonPatch;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.API;

/// <summary>
/// T is the stored entity and TModel the model type passed to the repository's write calls.
/// TController is forwarded to the non-generic base.
/// </summary>
public abstract class ApiController<T, TModel, TController> : ApiController<TController>
    where T : class, IRootEntity, IHaveId
    where TModel : Model
{
    /// <summary>
    /// Created only when _notification or _lazyNotification.Value is first read, so a request that
    /// never notifies never builds the service.
    /// </summary>
    private readonly Lazy<INotificationService> _lazyNotification;
    protected INotificationService _notification => _lazyNotification.Value;

    /// <summary>
    /// Built lazily like the notification service; every data access in this class goes through
    /// _repository.
    /// </summary>
    private readonly Lazy<IRepository<T>> _lazyRepository;
    protected IRepository<T> _repository => _lazyRepository.Value;

    /// <summary>
    /// Built lazily; supplies ValidateAsync for adds (entity, null id), updates (entity, its id)
    /// and deletes (null entity, its id).
    /// </summary>
    private readonly Lazy<IRulesService<T>> _lazyRules;
    protected IRulesService<T> _rules => _lazyRules.Value;

    /// <summary>
    /// Only the factory delegates are stored here; no service is created until its property is
    /// first read.
    /// </summary>
    protected ApiController(Factory factory) : base(factory)
    {
        _lazyNotification = new(factory.New<INotificationService>);
        _lazyRepository = new(factory.New<IRepository<T>>);
        _lazyRules = new(factory.New<IRulesService<T>>);
    }

    /// <summary>
    /// Loads the entity by its numeric id through the repository, passing the request's abort
    /// token, when the base cache has no entry for the key's string form.
    /// </summary>
    protected Task<T> Cached(Id key) => base.Cached(key.ToString(), () =>
        _repository.FirstOrDefaultAsync((long)key, _httpContext.RequestAborted)!);

    /// <summary>
    /// Removes the entry keyed by the entity type's name, a colon and the key's string form, for
    /// example "Order:5" for a type named Order and a key that prints as 5.
    /// </summary>
    protected void RemoveCache(Id key) =>
        _cache.Remove($"{typeof(T).Name}:{key}");

    /// <summary>
    /// Passes the search filter and token unchanged to the membership service.
    /// </summary>
    protected Task<Membership?> Membership<TSearchFilter>(TSearchFilter searchFilter, CancellationToken token)
        where TSearchFilter : SearchFilter => _memberships.Get(searchFilter, token);

    /// <summary>
    /// Switches lazy loading on the shared repository, so it affects every later query in this
    /// controller instance.
    /// </summary>
    protected void WithLazyLoading(bool lazyLoad = true) => _repository.WithLazyLoading(lazyLoad);

    /// <summary>
    /// Runs the steps in a fixed order: the write check (Ok or throw), then the rules check, then
    /// the insert. The Created notification is sent only when the repository reports an OK result,
    /// and that same result is returned.
    /// </summary>
    protected async Task<IActionResult> AddAsync(T entity)
    {
        await EnsureCanWrite(entity);

        // The validation result is passed through Throw and then discarded; only the insert result
        // is returned.
        _ = await _rules.ValidateAsync(entity, entryId: null, cancellationToken: _httpContext.RequestAborted).Throw();

        var result = await _repository.AddAsync<TModel>(entity, _httpContext.RequestAborted);
        if (result.IsOk())
            await _lazyNotification.Value.Created(entity, _httpContext.RequestAborted);

        return result;
    }

    /// <summary>This is mostly used for the Approvals!</summary>
    protected async Task<IActionResult> AddAsync<TCreateForm>(
        TCreateForm form,
        Func<T, Task<IActionResult>>? callback = null,
        Func<T, Task<IActionResult>>? onSucceeded = null,
        Func<(IActionResult result, T model), Task<IActionResult>>? onFailed = null)
        where TCreateForm : Model =>
        await _repository.AddAsync<TCreateForm, TModel>(form,
            _httpContext.RequestAborted,
            async entity =>
            {
                // The caller hook runs before any permission or rules check. It can end validation
                // early by returning a failure or a CreatedResult.
                if (callback is not null)
                {
                    var result = await callback(entity);
                    // A CreatedResult returned by the hook also counts as finished, so the write
                    // check and the rules below are skipped for it.
                    if (result.IsFailure() || result is CreatedResult)
                    {
                        if (result is CreatedResult)
                            await _lazyNotification.Value.Created(entity, _httpContext.RequestAborted);

                        return result;
                    }
                }

                // EnsureCanWrite(IRootEntity) either returns Ok or throws; when write is denied it
                // may first store an approval id on the entity.
                var validationResult = await EnsureCanWrite(entity);
                if (validationResult.IsFailure()) return validationResult;

                // Adds pass a null entry id to the rules service; updates pass the entity's own id
                // instead.
                return await _rules.ValidateAsync(entity, entryId: null, cancellationToken: _httpContext.RequestAborted);
            },
            async ((IActionResult result, T model) result) =>
            {
                // This handler always sends the Created notification before returning
                // onSucceeded's result, or the repository's result when no onSucceeded is given.
                await _lazyNotification.Value.Created(result.model, _httpContext.RequestAborted);

                return onSucceeded is null ? result.result : await onSucceeded(result.model);
            },
            async ((IActionResult result, T model) result) =>
            {
                // Reads the approval id the entity carries, which EnsureCanWrite may have set.
                // When it is positive, that approval is deleted before the failure result, or
                // onFailed's result, is returned.
                var approvalId = result.model.GetApprovalId();
                if (approvalId > 0)
                    await _approvals.Delete(approvalId, _httpContext.RequestAborted);
                
                return onFailed is null ? result.result : await onFailed((result.result, result.model)); 
            });


    /// <summary>
    /// Applies a JSON Patch to the entity with this id. The validation callback follows the same
    /// hook, write check and rules order as the adds. On success it notifies Edited and always
    /// returns Ok.
    /// </summary>
    protected async Task<IActionResult> UpdateAsync<TUpdate>(
        long id, JsonPatchDocument<TUpdate> patchDocument, Func<T, TUpdate, Task<IActionResult>>? onPatched = null)
        where TUpdate : Model =>
        await _repository.UpdateAsync<TUpdate, TModel>(id, patchDocument,
            _httpContext.RequestAborted,
            async (entity, model) =>
            {
                // The hook receives both the tracked entity and the patched model, and can end
                // validation with a failure or a CreatedResult.
                if (onPatched is not null)
                {
                    var result = await onPatched(entity, model);
                    if (result.IsFailure() || result is CreatedResult)
                    {
                        if (result is CreatedResult)
                            await _lazyNotification.Value.Edited(entity, _httpContext.RequestAborted);

                        return result;
                    }
                }

                var validationResult = await EnsureCanWrite(entity);
                if (validationResult.IsFailure()) return validationResult;

                // Passing the entity's id as the entry id tells the rules service this is an edit
                // of an existing entry.
                return await _rules.ValidateAsync(entity, entity.Id, _httpContext.RequestAborted);
            },
            async entity =>
            {
                await _lazyNotification.Value.Edited(entity, _httpContext.RequestAborted);
                return Ok;
            });

    /// <summary>PUT THE MODEL'S CLASS HERE AND THE ID ON THE PARAMETERS THEN WRITE THE LOGIC THAT YOU WANT TO USE
    /// TO ASSIGN THE PROPERTIES FROM YOUR INPUT MODEL TO ACTUAL MODEL THAT IS GOING TO BE EDITED!</summary>
    protected async Task<IActionResult> UpdateAsync(
        long id, Func<T, Task<IActionResult>>? callback = null, Func<T, Task<IActionResult>>? onSucceeded = null) => await
        _repository.UpdateAsync<TModel>(id, _httpContext.RequestAborted,
            async entity =>
            {
                if (callback is not null)
                {
                    var result = await callback(entity);
                    if (result.IsFailure() || result is CreatedResult)
                    {
                        if (result is CreatedResult)
                            await _lazyNotification.Value.Edited(entity, _httpContext.RequestAborted);

                        return result;
                    }
                }

                var validationResult = await EnsureCanWrite(entity);
                if (validationResult.IsFailure()) return validationResult;

                return await _rules.ValidateAsync(entity, entity.Id, _httpContext.RequestAborted);
            },
            async entity =>
            {
                await _lazyNotification.Value.Edited(entity, _httpContext.RequestAborted);

                // Edited is always notified first; onSucceeded, when given, replaces the default
                // Ok result.
                return onSucceeded is null ? Ok : await onSucceeded(entity);
            });

    /// <summary>
    /// Deletes the entity with the given id. The validation callback may hard-delete directly, and
    /// the success handler notifies Deleted and returns Ok or onSucceeded's result.
    /// </summary>
    protected async Task<IActionResult> DeleteAsync(long? id,
        Func<T, Task<IActionResult>>? callback = null, Func<T, Task<IActionResult>>? onSucceeded = null) => await
        _repository.DeleteAsync(id, _httpContext.RequestAborted,
            async entity =>
            {
                if (callback is not null)
                {
                    var result = await callback(entity);
                    if (result.IsFailure() || result is CreatedResult)
                    {
                        if (result is CreatedResult)
                            await _lazyNotification.Value.Deleted(entity, _httpContext.RequestAborted);

                        return result;
                    }
                }

                // When the entity is still not approved and was created by the current account, it
                // is hard-deleted at once and Ok is returned, skipping the write check and the
                // rules service.
                if (await _approvals.NotApproved(entity, _httpContext.RequestAborted) && entity.CreatedBy == _account.Id)
                {
                    await _repository.HardDeleteAsync(entity, _httpContext.RequestAborted);
                    return Ok;
                }

                var validationResult = await EnsureCanWrite(entity);
                if (validationResult.IsFailure()) return validationResult;

                // Deletes call the rules service with a null entity and the id being removed.
                return await _rules.ValidateAsync(null, entity.Id, _httpContext.RequestAborted);
            },
            async entity =>
            {
                await _lazyNotification.Value.Deleted(entity, _httpContext.RequestAborted);

                return onSucceeded is null ? Ok : await onSucceeded(entity);
            });

    #region When expecting to return an Entity
    /// <summary>
    /// Loads with change tracking, throws a not-found error when no row has this id, and throws
    /// through EnsureCanRead when the current user cannot read it.
    /// </summary>
    protected async Task<T> GetAsync(long id)
    {
        var entity = await _repository.WithTracking().FirstOrDefaultAsync(id, _httpContext.RequestAborted);
        if (entity is null) throw galneTra.Platform.Standard.Models.Error.NotFound<T>(id);

        await EnsureCanRead(entity);

        return entity;
    }

    /// <summary>
    /// Same lookup and read check as GetAsync(long), then maps the entity to TReturn.
    /// </summary>
    protected async Task<TReturn> GetAsync<TReturn>(long id) where TReturn : Model
    {
        var result = await GetAsync(id);
        return Map<TReturn>(result);
    }

    /// <summary>
    /// orderBy receives the tracked queryable before the id filter is applied, so it can reshape
    /// the query. The not-found and read checks match GetAsync(long).
    /// </summary>
    protected async Task<TReturn> GetAsync<TReturn>(
        long id, Func<IQueryable<T>, IQueryable<T>> orderBy) where TReturn : Model
    {
        var entity = await orderBy(_repository.WithTracking().AsQueryable())
            .FirstOrDefaultAsync(e => e!.Id == id, _httpContext.RequestAborted);
        
        if (entity is null) throw galneTra.Platform.Standard.Models.Error.NotFound<T>(id);

        await EnsureCanRead(entity);

        return Map<TReturn>(entity);
    }
    #endregion

    /// <summary>
    /// Builds a predicate that ORs a SQL LIKE "%term%" over the entity's text fields. It returns
    /// null, meaning no search filter, for empty input, for the Lang.All keyword, or when T exposes
    /// none of the handled fields.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplySearch(string? search)
    {
        // Only the term is lowercased and trimmed; the columns are compared as stored, so case
        // matching depends on the database. For example, " Ann " becomes the pattern "%ann%".
        search = search?.ToLower().Trim();

        if (search.IsEmpty() || (search?.ToLower() ?? "").Equals(Lang.All, StringComparison.CurrentCultureIgnoreCase))
            return null;

        if (search.NotEmpty())
        {
            var parameter = Expression.Parameter(typeof(T), "e");
            var searchExpression = Expression.Constant($"%{search}%");

            var properties = new List<MemberExpression>();

            // Entities with an account are searched on the account's and its address's fields.
            // Otherwise only Name is used, when T has one. Description and Number are added in
            // either case.
            if (typeof(T).Implement<IHaveAccount>())
            {
                // Expression.Property throws at build time if T has no public property named
                // Account, or if Account has no Address.
                var account = Expression.Property(parameter, nameof(IUserEntity<Account>.Account));
                var address = Expression.Property(account, nameof(Account.Address));

                properties.Add(Expression.Property(account, nameof(Account.FirstName)));
                properties.Add(Expression.Property(account, nameof(Account.LastName)));
                properties.Add(Expression.Property(account, nameof(Account.Number)));
                properties.Add(Expression.Property(account, nameof(Account.UserName)));
                properties.Add(Expression.Property(account, nameof(Account.Email)));
                properties.Add(Expression.Property(account, nameof(Account.PlaceOfBirth)));
                properties.Add(Expression.Property(account, nameof(Account.PhoneNumber)));
                properties.Add(Expression.Property(address, nameof(Address.Name)));
                properties.Add(Expression.Property(address, nameof(Address.Phone)));
                properties.Add(Expression.Property(address, nameof(Address.Email)));
                properties.Add(Expression.Property(address, nameof(Address.Company)));
                properties.Add(Expression.Property(address, nameof(Address.State)));
                properties.Add(Expression.Property(address, nameof(Address.City)));
                properties.Add(Expression.Property(address, nameof(Address.Street)));
                properties.Add(Expression.Property(address, nameof(Address.Zip)));
                properties.Add(Expression.Property(address, nameof(Address.Building)));
                properties.Add(Expression.Property(address, nameof(Address.Flat)));
                properties.Add(Expression.Property(address, nameof(Address.Floor)));
                // The zone's name is reached by the literal property name "Name", not through
                // nameof.
                properties.Add(Expression.Property(Expression.Property(address, nameof(Address.Zone)), "Name"));
            }
            else if (typeof(T).Implement<IHaveName>())
            {
                properties.Add(Expression.Property(parameter, nameof(IHaveName.Name)));
            }

            if (typeof(T).Implement<IHaveDescription>())
                properties.Add(Expression.Property(parameter, nameof(IHaveDescription.Description)));

            if (typeof(T).Implement<IHaveNumber>())
                properties.Add(Expression.Property(parameter, nameof(IHaveNumber.Number)));

            // Create the OR conditions based on common properties
            var orConditions = properties
                .Select(property => Expression.Call(
                    typeof(DbFunctionsExtensions),
                    nameof(DbFunctionsExtensions.Like),
                    null,
                    Expression.Constant(null, typeof(DbFunctions)),
                    property,
                    searchExpression))
                .Cast<Expression>().ToList();

            if (orConditions.Count > 0)
            {
                // Aggregate with OrElse chains the conditions left to right, so a match on any one
                // field keeps the row.
                var combinedConditions = orConditions.Aggregate(Expression.OrElse);
                return Expression.Lambda<Func<T, bool>>(combinedConditions, parameter);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when both bounds are missing. Otherwise both bounds are inclusive on CreatedOn.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplyDateRange(DateTimeOffset? startOn, DateTimeOffset? endsOn)
    {
        if (startOn is null && endsOn is null) return null;

        var parameter = Expression.Parameter(typeof(T), "e");

        // The constant true seed lets either bound be added alone. For example, startOn alone
        // gives true && CreatedOn >= startOn.
        Expression combinedConditions = Expression.Constant(true);

        if (startOn is not null)
        {
            Expression startCondition = Expression.GreaterThanOrEqual(
                Expression.Property(parameter, nameof(IRootEntity.CreatedOn)),
                Expression.Constant(startOn.Value));

            combinedConditions = Expression.AndAlso(combinedConditions, startCondition);
        }

        if (endsOn is not null)
        {
            Expression endCondition = Expression.LessThanOrEqual(
                Expression.Property(parameter, nameof(IRootEntity.CreatedOn)),
                Expression.Constant(endsOn.Value));
            
            combinedConditions = Expression.AndAlso(combinedConditions, endCondition);
        }

        return Expression.Lambda<Func<T, bool>>(combinedConditions, parameter);
    }

    /// <summary>
    /// Keeps rows whose approval operation state is one of the given states, by building
    /// approvals.Contains(e.Approval.Operation.State). An empty array yields null, meaning no
    /// filter.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplyApprovals(ActionState[] approvals)
    {
        if (approvals.NotEmpty())
        {
            var parameter = Expression.Parameter(typeof(T), "e");
            var approvalProperty = Expression.Property(parameter, nameof(IHaveApproval.Approval));
            var operationProperty = Expression.Property(approvalProperty, nameof(Approval.Operation));
            var stateProperty = Expression.Property(operationProperty, nameof(Operation.State));

            var approvalConstant = Expression.Constant(approvals);
            // This lambda only supplies the Contains method; ActionState.Approved in it is not
            // part of the filter.
            Expression<Func<IEnumerable<ActionState>, bool>> expression = e => e.Contains(ActionState.Approved);
            var methodCall = (MethodCallExpression)expression.Body;
            var containsMethod = methodCall.Method;

            ArgumentNullException.ThrowIfNull(containsMethod, nameof(containsMethod));

            // Contains is static, so the array constant is the first argument and the entity's
            // state is the value being looked up.
            var condition = Expression.Call(containsMethod, approvalConstant, stateProperty);

            return Expression.Lambda<Func<T, bool>>(condition, parameter);
        }

        return null;
    }

    /// <summary>
    /// Keeps rows whose account's Gender is in the given array, reaching it through the Account
    /// property. An empty array yields null.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplyGenders(Gender[] genders)
    {
        if (genders.NotEmpty())
        {
            var parameter = Expression.Parameter(typeof(T), "e");
            var accountProperty = Expression.Property(parameter, nameof(IUserEntity<Account>.Account));
            var genderProperty = Expression.Property(accountProperty, nameof(Account.Gender));

            // Like the approvals filter, this lambda only supplies the Contains method; Gender.Default
            // in it is not part of the filter.
            Expression<Func<IEnumerable<Gender>, bool>> expression = e => e.Contains(Gender.Default);
            var methodCall = (MethodCallExpression)expression.Body;
            var containsMethod = methodCall.Method;

            ArgumentNullException.ThrowIfNull(containsMethod, nameof(containsMethod));

            var genderConstant = Expression.Constant(genders);
            var condition = Expression.Call(containsMethod, genderConstant, genderProperty);

            return Expression.Lambda<Func<T, bool>>(condition, parameter);
        }

        return null;
    }

    /// <summary>
    /// Keeps rows whose CreatedBy id is one of the given ids. An empty array yields null.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplyCreatedBy(long[] createdBy)
    {
        if (createdBy.NotEmpty())
        {
            // The literal 1 is never compared; the lambda only supplies the Contains method for
            // long.
            Expression<Func<IEnumerable<long>, bool>> expression = e => e.Contains(1);
            var methodCall = (MethodCallExpression)expression.Body;
            var containsMethod = methodCall.Method;

            ArgumentNullException.ThrowIfNull(containsMethod, nameof(containsMethod));

            var parameter = Expression.Parameter(typeof(T), "e");
            var createdByProperty = Expression.Property(parameter, nameof(IRootEntity.CreatedBy));
            var createdByConstant = Expression.Constant(createdBy);

            var condition = Expression.Call(containsMethod, createdByConstant, createdByProperty);
            return Expression.Lambda<Func<T, bool>>(condition, parameter);
        }

        return null;
    }

    /// <summary>
    /// Keeps rows that have an approval date and whose approver id is in the given list. Rows never
    /// approved are excluded even when the list would match.
    /// </summary>
    protected Expression<Func<T, bool>>? ApplyApprovedBy(long[] approvedBy)
    {
        if (approvedBy.NotEmpty())
        {
            var parameter = Expression.Parameter(typeof(T), "e");

            var approvalProperty = Expression.Property(parameter, nameof(IHaveApproval.Approval));
            var approvedOnProperty = Expression.Property(approvalProperty, nameof(Approval.ApprovedOn));

            var approvedByProperty = Expression.Property(approvalProperty, nameof(Approval.ApprovedBy));

            // Use the 'Contains' extension  method to check if the property is in the list
            Expression<Func<IEnumerable<long>, bool>> expression = e => e.Contains(1);
            var methodCall = (MethodCallExpression)expression.Body;
            var containsMethod = methodCall.Method;

            ArgumentNullException.ThrowIfNull(containsMethod, nameof(containsMethod));

            // AndAlso checks ApprovedOn first, and ApprovedBy is converted to long so it matches
            // the element type Contains expects.
            var condition = Expression.AndAlso(
                Expression.NotEqual(approvedOnProperty, Expression.Constant(null)),
                Expression.Call(containsMethod, Expression.Constant(approvedBy), Expression.Convert(approvedByProperty, typeof(long))));

            return Expression.Lambda<Func<T, bool>>(condition, parameter);
        }

        return null;
    }

    /// <summary>
    /// Each criterion that applies is wrapped with Expression.Invoke on one shared parameter and
    /// the results are ANDed in this order. The caller's filter comes first and the search last.
    /// With no criteria the predicate accepts every row.
    /// </summary>
    protected Expression<Func<T, bool>> Filter(
        string? search, DateTimeOffset? startOn, DateTimeOffset? endsOn,
        ActionState[] approvals, Gender[] genders, long[] createdBy, long[] approvedBy,
        Expression<Func<T, bool>>? filterBy = null)
    {
        var parameter = Expression.Parameter(typeof(T), "e");
        var expressions = new List<Expression>();

        if (filterBy is not null) expressions.Add(Expression.Invoke(filterBy, parameter));

        var dateRangeExpression = ApplyDateRange(startOn, endsOn);
        if (dateRangeExpression is not null) expressions.Add(Expression.Invoke(dateRangeExpression, parameter));

        var approvalsExpression = ApplyApprovals(approvals);
        if (approvalsExpression is not null) expressions.Add(Expression.Invoke(approvalsExpression, parameter));

        var gendersExpression = ApplyGenders(genders);
        if (gendersExpression is not null) expressions.Add(Expression.Invoke(gendersExpression, parameter));

        var createdByExpression = ApplyCreatedBy(createdBy);
        if (createdByExpression is not null) expressions.Add(Expression.Invoke(createdByExpression, parameter));

        var approvedByExpression = ApplyApprovedBy(approvedBy);
        if (approvedByExpression is not null) expressions.Add(Expression.Invoke(approvedByExpression, parameter));
        
        var searchExpression = ApplySearch(search);
        if (searchExpression is not null) expressions.Add(Expression.Invoke(searchExpression, parameter));
        
        expressions = expressions.Where(e => e is not null).ToList();

        if (expressions.Count == 0)
        {
            return _ => true;
        }

        // Combine all expression using AndAlso
        return Expression.Lambda<Func<T, bool>>(expressions.Aggregate(Expression.AndAlso), parameter);
    }

    /// <summary>
    /// The short form of Filter: only the caller's predicate and the text search, ANDed, or
    /// accept-all when neither applies.
    /// </summary>
    protected Expression<Func<T, bool>> Filter(
        string? search, Expression<Func<T, bool>>? filterBy = null)
    {
        var parameter = Expression.Parameter(typeof(T), "e");
        var expressions = new List<Expression>();

        if (filterBy is not null) expressions.Add(Expression.Invoke(filterBy, parameter));
        
        var searchExpression = ApplySearch(search);
        if (searchExpression is not null) expressions.Add(Expression.Invoke(searchExpression, parameter));

        if (expressions.Count == 0)
        {
            return _ => true;
        }

        // Combine all expression using AndAlso
        return Expression.Lambda<Func<T, bool>>(expressions.Aggregate(Expression.AndAlso), parameter);
    }

    #region When expecting an IAsyncEnumerable or more
    /// <summary>
    /// Uses the filter's own FilterBy and OrderBy as the predicate and ordering.
    /// </summary>
    protected IAsyncEnumerable<T> Query<TSearchFilter>(TSearchFilter searchFilter)
        where TSearchFilter : SearchFilter<T> =>
        Query(searchFilter, searchFilter.FilterBy, searchFilter.OrderBy);

    /// <summary>
    /// Starts from ReadQuery, so only ids the user may read are considered. It then applies Filter
    /// and paging, and yields rows until the request is aborted.
    /// </summary>
    protected async IAsyncEnumerable<T> Query<TSearchFilter>(
        TSearchFilter searchFilter,
        Expression<Func<T, bool>> filterBy,
        Func<IQueryable<T>, IQueryable<T>>? orderBy = null) where TSearchFilter : SearchFilter
    {
        var result = await ReadQuery(searchFilter);
        // The filter's approval values are converted to ActionState, and its creator and approver
        // ids are cast to long, to match the Apply helpers' parameter types.
        result = result.Where(Filter(
            searchFilter.Search, searchFilter.StartOn, searchFilter.EndsOn,
            searchFilter.Approvals.Select(e => e.To<ActionState>()).ToArray(), searchFilter.Genders,
            searchFilter.CreatedBy.Select(e => (long)e).ToArray(), searchFilter.ApprovedBy.Select(e => (long)e).ToArray(), filterBy));

        var query = Query(result, searchFilter.Skip, searchFilter.Take, orderBy);

        // The foreach enumerates the IQueryable synchronously, so the database query runs without
        // awaiting. Cancellation is checked only between rows.
        foreach (var item in query)
        {
            if (_httpContext.RequestAborted.IsCancellationRequested)
                break;

            yield return item;
        }
    }

    /// <summary>
    /// Streams the permission-filtered results of Query(searchFilter), mapped to TReturn.
    /// </summary>
    protected async IAsyncEnumerable<TReturn> Query<TReturn>(SearchFilter<T> searchFilter) where TReturn : Model
    {
        await foreach (var item in Query(searchFilter))
            yield return Map<TReturn>(item);
    }

    /// <summary>
    /// Maps each row of the paging query to TReturn and stops when the request is aborted. This
    /// path does not use ReadQuery.
    /// </summary>
    protected async IAsyncEnumerable<TReturn> Query<TReturn>(
        PagingFilter pagingFilter, Expression<Func<T, bool>>? filterBy = null,
        Func<IQueryable<T>, IQueryable<T>>? orderBy = null) where TReturn : Model
    {
        var query = Query(pagingFilter, filterBy, orderBy);

        foreach (var item in query)
        {
            if (_httpContext.RequestAborted.IsCancellationRequested)
                break;

            yield return Map<TReturn>(item);
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Without an orderBy, rows come newest first by CreatedOn. A missing skip means 0 and a
    /// missing take means no limit; for example, skip 20 with take 10 returns the 21st to 30th
    /// rows.
    /// </summary>
    protected IQueryable<T> Query(IQueryable<T> query, int? skip, int? take, Func<IQueryable<T>, IQueryable<T>>? orderBy = null)
    {
        var source = orderBy is null ? 
            query.OrderByDescending(e => e.CreatedOn) : orderBy(query);

        return take is null
            ? source.Skip(skip ?? 0)
            : source.Skip(skip ?? 0).Take(take.Value);
    }

    /// <summary>
    /// Starts from the repository's full set, filters by the search and the optional predicate,
    /// then orders and pages.
    /// </summary>
    protected IQueryable<T> Query(string? search, int? skip, int? take, Expression<Func<T, bool>>? filterBy = null, 
        Func<IQueryable<T>, IQueryable<T>>? orderBy = null)
    {
        var query = _repository.Set().AsQueryable().Where(Filter(search, filterBy));
        return Query(query, skip, take, orderBy);
    }

    protected IQueryable<T> Query(PagingFilter pagingFilter,
        Expression<Func<T, bool>>? filterBy = null, Func<IQueryable<T>, IQueryable<T>>? orderBy = null) =>
        Query(pagingFilter.Search, pagingFilter.Skip, pagingFilter.Take, filterBy, orderBy);
    #endregion

    #region When expecting a response other than the Model of current Controller
    /// <summary>
    /// OkAt wraps whether any entity has this id.
    /// </summary>
    protected async Task<IActionResult> ExistAsync(long id) => OkAt(await _repository.AnyAsync(id, _httpContext.RequestAborted));

    protected async Task<IActionResult> CountAsync() => OkAt(await _repository.CountAsync(_httpContext.RequestAborted));

    protected async Task<IActionResult> CountAsync(Expression<Func<T, bool>> filterBy) => OkAt(await _repository.CountAsync(filterBy, _httpContext.RequestAborted));

    /// <summary>
    /// Builds the next number from the type name's first letter and the highest id plus one, padded
    /// to at least four digits. For example, Order with a highest id of 41 gives "O0042", and 12345
    /// gives "O12346".
    /// </summary>
    protected async Task<IActionResult> NextNumberAsync()
    {
        var lastId = await _repository.MaxAsync(e => e.Id, _httpContext.RequestAborted).NoThrow();
        return Text($"{typeof(T).Name[0]}{lastId + 1:D4}");
    }

    /// <summary>
    /// Entity types without a Number get a message result instead of true or false.
    /// </summary>
    protected async Task<IActionResult> NumberExistAsync(string number)
    {
        if (!typeof(T).Implement<IHaveNumber>())
            return Result(Lang.This_entry_does_not_support_numbering_);

        var exist = await _repository.AnyAsync(e => ((IHaveNumber)e).Number.Equals(number), _httpContext.RequestAborted);
        return OkAt(exist);
    }

    /// <summary>
    /// When no entry matches, the null from FirstOrDefaultAsync is cast and returned as is.
    /// </summary>
    protected async Task<IHaveNumber> ByNumberAsync(string number)
    {
        var credential =
            (IHaveNumber)(await _repository.FirstOrDefaultAsync(e => ((IHaveNumber)e).Number.Equals(number),
                _httpContext.RequestAborted))!;

        return credential;
    }
    #endregion

    #region Authorization
    /// <summary>
    /// Resolves the organization to its membership id as grantor and asks authorization for the ids
    /// of T this account may read.
    /// </summary>
    private async Task<long[]> ReadIds(long? organizationId)
    {
        var permissions = _authz;
        var resource = new MembershipContext
        {
            AccountId = _account.Id,
            GrantorId = await _memberships.MembershipId<Organization>(organizationId, _httpContext.RequestAborted)
        };
                                             
        return await permissions.ReadIds<T>(resource, _httpContext.RequestAborted);
    }

    /// <summary>
    /// With no readable ids, the empty array goes straight to WithId. Otherwise the ids are first
    /// checked against the set in one database query, so ids [3, 7, 99] with 99 missing become
    /// WithId([3, 7]).
    /// </summary>
    private async Task<IQueryable<T>> ReadQuery<TSearchFilter>(TSearchFilter searchFilter) where TSearchFilter : SearchFilter
    {
        var ids = await ReadIds(searchFilter.OrganizationId);

        return !ids.NotEmpty() ? _repository.WithId(ids) : _repository.WithId(_repository.Set().Where(e => ids.Contains(e!.Id)).Select(e => e!.Id).ToArray());
    }

    /// <summary>
    /// Checks write permission for T's entity kind, optionally for one entity, within the
    /// organization's membership.
    /// </summary>
    protected Task<bool> CanWrite(long? organizationId, long? entityId = null) =>
        Has(typeof(T).Kind(), entityId, EntityAction.Write, _account.Id, organizationId);

    protected async Task<bool> CanRead(IRootEntity rootEntity)
    {
        ArgumentNullException.ThrowIfNull(rootEntity, nameof(rootEntity));
        return await _authz.Has(rootEntity, EntityAction.Read, _httpContext.RequestAborted);
    }

    protected async Task<bool> CanWrite(IRootEntity rootEntity)
    {
        ArgumentNullException.ThrowIfNull(rootEntity, nameof(rootEntity));
        return await _authz.Has(rootEntity, EntityAction.Write, _httpContext.RequestAborted);
    }

    /// <summary>
    /// The copy made by with carries the current account and the Write action, and the original
    /// filter is left unchanged.
    /// </summary>
    protected async Task<bool> CanWrite<TSearchFilter>(TSearchFilter searchFilter) where TSearchFilter : SearchFilter =>
        await Has(_account.Id, searchFilter with { AccountId = _account.Id, Action = EntityAction.Write }, EntityAction.Write);

    protected Task<bool> CanRead(long? organizationId, long? entityId = null) =>
        Has(typeof(T).Kind(), entityId, EntityAction.Read, _account.Id, organizationId);

    protected Task<bool> CanRead<TSearchFilter>(TSearchFilter searchFilter) where TSearchFilter : SearchFilter =>
        Has(_account.Id, searchFilter with { AccountId = _account.Id, Action = EntityAction.Read }, EntityAction.Read);

    /// <summary>
    /// Returns the authorization service's result for writing T within an organization and optional
    /// entity.
    /// </summary>
    protected Task<IActionResult> EnsureCanWrite(long? organizationId, long? entityId = null) =>
        Ensure(typeof(T).Kind(), entityId, EntityAction.Write, _account.Id, organizationId);

    protected Task<IActionResult> EnsureCanWrite<TSearchFilter>(TSearchFilter searchFilter) where TSearchFilter : SearchFilter =>
        Ensure(_account.Id, searchFilter, EntityAction.Write);

    /// <summary>
    /// Returns Ok when write is allowed. Otherwise, if the entity takes approvals and the user may
    /// approve, it opens a WriteUpdate approval and stores its id on the entity. It then throws
    /// Forbid either way.
    /// </summary>
    protected async Task<IActionResult> EnsureCanWrite(IRootEntity rootEntity)
    {
        ArgumentNullException.ThrowIfNull(rootEntity, nameof(rootEntity));

        if (await _authz.Has(rootEntity, EntityAction.Write, _httpContext.RequestAborted))
            return Ok;

        // Any failure while creating or attaching the approval is swallowed, so the Forbid below
        // is always what the caller sees.
        try
        {
            if (rootEntity is IHaveApproval && await _authz.Has(rootEntity, EntityAction.Approve, _httpContext.RequestAborted))
            {
                // Only breaks when a debugger is attached.
                if (Debugger.IsAttached) Debugger.Break();
                var approvalId = await _approvals.Add(rootEntity, ActionState.WriteUpdate, _httpContext.RequestAborted).Throw();

                // ReSharper disable once UsePatternMatching >>>>>> don't change it!
                ((IHaveApproval<long?>)rootEntity).ApprovalId = approvalId.As<Id?>();
            }
        }
        catch{/* ignore */}

        throw ForbidBy(rootEntity.Kind(), EntityAction.Write);
    }

    protected async Task<IActionResult> EnsureCanRead(long? organizationId, long? entityId = null) =>
        await Ensure(typeof(T).Kind(), entityId, EntityAction.Read, _account.Id, organizationId);

    protected async Task<IActionResult> EnsureCanRead<TSearchFilter>(TSearchFilter searchFilter) where TSearchFilter : SearchFilter =>
        await Ensure(_account.Id, searchFilter, EntityAction.Read);

    /// <summary>
    /// Wraps the paging filter in a SearchFilter so it goes through the filter-based read check.
    /// </summary>
    protected async Task<IActionResult> EnsureCanRead(PagingFilter pagingFilter) =>
        await EnsureCanRead(new SearchFilter(pagingFilter));

    /// <summary>
    /// Unlike EnsureCanWrite, a denied read never creates an approval; it throws Forbid straight
    /// away.
    /// </summary>
    protected async Task<IActionResult> EnsureCanRead(IRootEntity rootEntity)
    {
        ArgumentNullException.ThrowIfNull(rootEntity, nameof(rootEntity));

        if (await _authz.Has(rootEntity, EntityAction.Read, _httpContext.RequestAborted))
            return Ok;

        throw ForbidBy(rootEntity.Kind(), EntityAction.Read);
    }

    /// <summary>
    /// Shared by the organization-based CanRead and CanWrite. It resolves the organization's
    /// membership id and sends the full context (account, grantor, kind, entity, action) to
    /// authorization.
    /// </summary>
    private async Task<bool> Has(EntityKind entity, long? entityId, EntityAction action,
        long accountId, long? organizationId)
    {
        var permissions = _authz;
        var resource = new MembershipContext
        {
            AccountId = accountId,
            GrantorId = await _memberships.MembershipId<Organization>(organizationId, _httpContext.RequestAborted),
            EntityKind = entity,
            EntityId = entityId,
            Action = action
        };

        return await permissions.Has(resource, _httpContext.RequestAborted);
    }

    /// <summary>
    /// The account and action given here override any set on the filter; only the copy is sent.
    /// </summary>
    private Task<bool> Has<TSearchFilter>(long accountId, TSearchFilter searchFilter, EntityAction action)
            where TSearchFilter : SearchFilter =>
        _authz.Has(accountId, searchFilter with { AccountId = accountId, Action = action }, _httpContext.RequestAborted);

    private Task<IActionResult> Ensure(EntityKind entity, long? entityId, EntityAction entityAction,
        long accountId, long? organizationId) =>
        _authz.Ensure(accountId, organizationId, entity, entityId, entityAction, _httpContext.RequestAborted);

    /// <summary>
    /// Fills in the account, the action and, when the filter names no entity, T's entity kind as a
    /// string, then asks authorization to ensure access.
    /// </summary>
    private Task<IActionResult> Ensure<TSearchFilter>(
        long accountId, TSearchFilter searchFilter, EntityAction action)
            where TSearchFilter : SearchFilter =>
        _authz.Ensure(searchFilter with
        {
            AccountId = accountId,
            Entity = searchFilter.Entity ?? (string)typeof(T).Kind(),
            Action = action
        }, _httpContext.RequestAborted);

    #endregion
    
}
