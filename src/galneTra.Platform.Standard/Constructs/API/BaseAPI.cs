/*
 * Provides a base for API classes that turns a factory into services, caches the results of async
 * work, builds HTTP action results and error payloads, normalizes paging and date filters, and
 * maps objects between types. The constructor resolves the factory's services up front, except the
 * memory cache, which is resolved on first use. Per-instance values are memoized through Lazy by
 * member name, while Cached keys the shared memory cache by category and key strings that
 * RemoveCache rebuilds in the same form. Error helpers all funnel into Result, which builds an
 * Error, logs it and returns it.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using Humanizer;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;

namespace galneTra.Platform.Standard.Constructs.API;

public abstract class BaseAPI
{
    /// <summary>
    /// Wrapping the cache in Lazy defers resolving IMemoryCache until the first _cache read.
    /// </summary>
    protected internal readonly Lazy<IMemoryCache> _lazyCache;
    protected internal readonly Factory _factory;
    protected internal readonly ILogger _logger;
    /// <summary>
    /// Captured once at construction; null when no IHttpContextAccessor is registered or there is
    /// no current request, so every use below goes through null-conditional access.
    /// </summary>
    protected internal readonly HttpContext? _httpContext;

    /// <summary>
    /// Per-instance memo store for Lazy, keyed by member name.
    /// </summary>
    protected internal readonly ConcurrentDictionary<string, object> _caches = new();

    protected BaseAPI(Factory factory)
    {
        _factory = factory;
        _httpContext = _factory.NewOrDefault<IHttpContextAccessor>()?.HttpContext;
        _logger = factory.New<ILogger<BaseAPI>>();
        _lazyCache = new Lazy<IMemoryCache>(_factory.New<IMemoryCache>);
    }

    /// <summary>
    /// The key is the calling member's name, so each property that calls this gets one slot per
    /// instance. On a miss the factory runs and its result, null included, is stored. A later call
    /// therefore returns the stored null without running the factory again.
    /// </summary>
    public TProp Lazy<TProp>(Func<TProp> factory, [CallerMemberName] string propertyName = "")
    {
        if (!_caches.TryGetValue(propertyName, out var value))
        {
            return (TProp)(_caches[propertyName] = factory());
        }

        return (TProp)value;
    }

    protected internal IMapper _mapper => Lazy(_factory.New<IMapper>);

    /// <summary>
    /// NewOrDefault may yield null, and that null is memoized too, so the account is looked up at
    /// most once per instance.
    /// </summary>
    protected IAccount? _account => Lazy(_factory.NewOrDefault<IAccount>);

    protected IMemoryCache _cache => _lazyCache.Value;

    protected Task<T> Cached<T>(string category, string key, Func<Task<T>> factory)
    {
        // Keys take the form "category:key", so Cached("User", 42L, f) reads and writes "User:42".
        return Cached(category + ":" + key, factory);
    }

    protected Task<T> Cached<T>(string category, long? key, Func<Task<T>> factory)
    {
        // A null key becomes a null string, which concatenates as empty, so a null id caches under
        // "User:" and every null id shares that entry.
        return Cached<T>(category, key?.ToString(), factory);
    }

    protected Task<T> Cached<T>(string category, long? key1, long? key2, Func<Task<T>> factory)
    {
        // Nulls interpolate as empty, so keys (null, 5) give "User::5" and (3, null) give
        // "User:3:".
        return Cached<T>(category, $"{key1}:{key2}", factory);
    }

    protected Task<T> Cached<T>(string category, long key, Func<Task<T>> factory)
    {
        return Cached<T>(category, key.ToString(), factory);
    }

    protected Task<T> Cached<T>(string category, int? key, Func<Task<T>> factory)
    {
        return Cached<T>(category, key?.ToString(), factory);
    }

    protected Task<T> Cached<T>(string category, int key, Func<Task<T>> factory)
    {
        return Cached<T>(category, key.ToString(), factory);
    }

    protected Task<T> Cached<T>(string category, Id? key, Func<Task<T>> factory)
    {
        return Cached<T>(category, key?.ToString(), factory);
    }

    protected Task<T> Cached<T>(string category, Id? key1, Id? key2, Func<Task<T>> factory)
    {
        return Cached<T>(category, $"{key1}:{key2}", factory);
    }

    protected Task<T> Cached<T>(string category, Id key, Func<Task<T>> factory)
    {
        return Cached<T>(category, key.ToString(), factory);
    }

    protected Task<T> Cached<T>(string key, Func<Task<T>> factory)
    {
        // Entries expire one minute after creation, whatever their traffic.
        return _cache.GetOrCreateAsync(key, async entry =>
        {
            entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1);
            entry.Size = 1; // Makes it easier to control cache size if you configure a size limit

            try
            {
                // A failure is logged and rethrown to the caller with its original stack.
                var result = await factory();

                return result;
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw;
            }
        });
    }

    protected Task<T> Cached<T>(long? key, Func<Task<T>> factory)
    {
        // The category is the short type name of T without namespace, so two result types with the
        // same simple name share keys.
        return Cached(typeof(T).Name, key, factory);
    }

    protected Task<T> Cached<T>(long key, Func<Task<T>> factory)
    {
        return Cached(typeof(T).Name, key, factory);
    }

    protected Task<T> Cached<T>(Id? key, Func<Task<T>> factory)
    {
        return Cached(typeof(T).Name, key?.ToString(), factory);
    }

    protected Task<T> Cached<T>(Id key, Func<Task<T>> factory)
    {
        return Cached(typeof(T).Name, key.ToString(), factory);
    }

    protected void RemoveCache(string category, string key)
    {
        _cache.Remove(category + ":" + key);
    }

    protected void RemoveCache<T>(Id key)
    {
        // Rebuilds the same "TypeName:id" string that Cached<T>(Id, ...) creates, so it evicts
        // that entry.
        _cache.Remove($"{typeof(T).Name}:{key}");
    }

    #region ASP.NET Extensions

    /// <summary>
    /// The culture comes from IRequestCultureFeature, which request localization sets. It is null
    /// with no context or no such feature.
    /// </summary>
    public CultureInfo? Culture => _httpContext?.Request.HttpContext.Features
        .Get<IRequestCultureFeature>()?.RequestCulture.Culture;


    public HttpRequest? Request => _httpContext?.Request;

    /// <summary>
    /// Each read of these properties creates a new result object.
    /// </summary>
    public IActionResult Ok => new OkResult();

    public IActionResult Created => new CreatedResult();

    public IActionResult NoContent => new NoContentResult();

    public IActionResult NotFound => new NotFoundResult();


    /// <summary>
    /// NonAction keeps ASP.NET Core from exposing these public methods as endpoints when a derived
    /// class is a controller.
    /// </summary>
    [NonAction]
    public IActionResult OkAt(object? value = null)
    {
        return new OkObjectResult(value);
    }

    [NonAction]
    public virtual IActionResult CreatedAt(string uri, object? value = null)
    {
        return new CreatedResult(uri, value);
    }

    [NonAction]
    public virtual IActionResult CreatedAt<TCreated>(TCreated value) where TCreated : IHaveId<Id>
    {
        // The entity's Id serves as the Location value, and the entity itself becomes the body.
        return new CreatedResult(value.Id, value);
    }

    [NonAction]
    public virtual IActionResult CreatedAt(Id location)
    {
        return new CreatedResult(location, null);
    }

    [NonAction]
    protected IActionResult StatusCode(int statusCode) => new StatusCodeResult(statusCode);

    [NonAction]
    public virtual IActionResult CreatedAt(long id)
    {
        // The long is wrapped as an Id and then converted to a string, which is used both as the
        // location and as the body.
        string location = (Id)id;
        return new CreatedResult(location, location);
    }

    [NonAction]
    public virtual IActionResult Content(string content, string contentType = "application/json")
    {
        // MediaTypeHeaderValue.Parse throws a FormatException on a malformed content type before
        // any result is built.
        return Content(content, MediaTypeHeaderValue.Parse(contentType));
    }

    [NonAction]
    public virtual IActionResult Content(string content, MediaTypeHeaderValue contentType)
    {
        return new ContentResult
        {
            Content = content,
            ContentType = contentType?.ToString()
        };
    }

    [NonAction]
    public virtual IActionResult Text(string text)
    {
        return new ContentResult
        {
            Content = text,
            StatusCode = 200,
            ContentType = "text/plain"
        };
    }

    public IActionResult Forbid => new ForbidResult();

    public IActionResult NotAuthorized => new UnauthorizedResult();

    public IActionResult Conflict => new ConflictResult();

    /// <summary>
    /// Uses Result, so the 408 payload is logged like the other error results.
    /// </summary>
    public IActionResult TimeOut => Result(Lang.The_request_has_timed_out__Please_try_again_later_, Lang.Timeout, 408);

    [NonAction]
    public virtual IActionResult ConflictAt(string details, string? title = null)
    {
        return Result(details, title, 409);
    }

    [NonAction]
    protected virtual Error ForbidBy(EntityKind entityKind, EntityAction? entityAction)
    {
        // The entity's type is pluralized for the message. With no definition, the name falls back
        // to null and formats as empty.
        var type = EntityKind.Get(entityKind)?.Type;
        var title = Lang.Not_authorized;
        var messageFormat = Lang.You_are_not_authorized_to__0__;
        // A null action, or one other than Read, Delete or Write, throws instead of producing a
        // message.
        string effect = entityAction switch
        {
            EntityAction.Read => string.Format(Lang.View__0_, type?.GetName().Pluralize()),
            EntityAction.Delete => $"{Lang.Delete} {type?.GetName().Pluralize()}",
            EntityAction.Write => string.Format(Lang.Add__Update_or_Delete__0_, type?.GetName().Pluralize()),
            _ => throw new ArgumentOutOfRangeException(nameof(entityAction), entityAction, null)
        };
        var detail = string.Format(messageFormat, effect).Sentencize();
        // Unlike the Result-based helpers, this builds the Error directly, so nothing is logged
        // here.
        return new Error(title, detail)
        {
            Status = HttpStatusCode.Forbidden,
        };
    }

    [NonAction]
    protected Error Forbidden<TEntity>(EntityAction? entityAction) where TEntity : IRootEntity
    {
        return ForbidBy(typeof(TEntity).Kind(), entityAction);
    }

    [NonAction]
    protected virtual Error NotFoundAt<T>(Id? id) where T : IHaveId
    {
        // The cast holds because Result returns the Error it builds. For a missing id the message
        // shows the type name with an empty id.
        return (Error)Result(
            string.Format(Lang.NotFound__0__with_id__1__not_found_, typeof(T).Name,
                id), Lang.Not_Found, 404);
    }

    [NonAction]
    protected virtual IActionResult NotFoundAt(string details, string? title = null)
    {
        return Result(details, title, 404);
    }

    [NonAction]
    protected virtual IActionResult PaymentRequired(string? details = null, string? title = null)
    {
        // Both texts may be null, which leaves the 402 payload without detail or title.
        return Result(details, title, 402);
    }


    [NonAction]
    protected virtual IActionResult Problem500(string details, string? title = null)
    {
        return Result(details, title, 500);
    }

    [NonAction]
    protected virtual IActionResult UnprocessableEntity(string detail, string? title = null)
    {
        // Like its neighbours, this passes the detail into the detail slot and the title into
        // the title slot, and a missing title becomes the standard text.
        return Result(detail, title ?? Lang.Unprocessable_Entity, 422);
    }

    [NonAction]
    protected virtual IActionResult PreconditionFailed(string detail, string? title = null)
    {
        return Result(detail, title, 412);
    }

    [NonAction]
    protected virtual IActionResult PreconditionFailed(DbUpdateConcurrencyException exception)
    {
        // The message has five placeholders: the record, named by the kind of the exception's
        // first entry (empty when it has none), then four line breaks.
        return Result(
            string.Format(
                Lang.The_record_you_attempted_to_update__0__was_modified_by_another_user_after_you_got_the_original_value__1__2_The_update_of_your_record_was_rejected__3__4_,
                exception.Entries.FirstOrDefault()?.Entity.GetType().Kind().GetName(),
                Environment.NewLine, Environment.NewLine, Environment.NewLine, Environment.NewLine),
            Lang.Concurrency_Error, 412);
    }

    [NonAction]
    protected virtual IActionResult ForbidBy(string details, string? title = null)
    {
        return Result(details, title, 403);
    }


    protected virtual IActionResult NotImplemented =>
        Result(Lang.This_feature_is_not_implemented_yet, Lang.Not_Implemented, 501);

    [NonAction]
    protected virtual IActionResult NotImplementedBy(string? details = null, string? title = null)
    {
        return Result(details, title, 501);
    }


    [NonAction]
    protected virtual IActionResult Error(Exception e)
    {
        var result = new Error(e);
        // The logged message is the Error's title.
        _logger.LogError(result, result.Title);
        return result;
    }

    [NonAction]
    protected virtual IActionResult Result(string? detail = null, string? title = null,
        int? statusCode = null, string? instance = null, string? type = null)
    {
        // With no status code given, the payload falls back to 400 Bad Request.
        var result = new Error
        {
            Detail = detail,
            Instance = instance,
            Status = (HttpStatusCode)(statusCode ?? (int)HttpStatusCode.BadRequest),
            Title = title,
            Type = type
        };
        _logger.LogError(result, result.Title);
        return result;
    }

    [NonAction]
    protected virtual IActionResult Result(Exception exception, HttpStatusCode status)
    {
        var result = new Error(exception)
        {
            Status = status
        };
        _logger.LogError(result, result.Title);
        return result;
    }

    [NonAction]
    protected virtual IActionResult Error(string? detail = null, string? title = null)
    {
        return Result(detail, title, (int)HttpStatusCode.BadRequest);
    }

    #endregion

    #region Method

    /// <summary>
    /// Writes the normalized values back into the same filter instance and returns it. A default
    /// maxTimeSpan reaches the date step as zero, so filters get the 365-day default rather than
    /// five years.
    /// </summary>
    protected TSearchFilter Normalize<TSearchFilter>(TSearchFilter searchFilter, TimeSpan maxTimeSpan = default)
        where TSearchFilter : SearchFilter
    {
        (searchFilter.Search, searchFilter.StartOn, searchFilter.EndsOn, searchFilter.Skip, searchFilter.Take) =
            Normalize(searchFilter.Search, searchFilter.StartOn, searchFilter.EndsOn, searchFilter.Skip,
                searchFilter.Take, maxTimeSpan);
        return searchFilter;
    }

    protected (int Skip, int Take) Normalize(int? skip, int? take)
    {
        // Take is capped at 1000, and anything not positive becomes 30: null gives 30, 5000 gives
        // 1000, -3 gives 30. Skip is passed through unchecked apart from null becoming 0.
        take = Math.Min(take ?? 0, 1000);
        if (take <= 0) take = 30;
        return (skip ?? 0, take.Value);
    }

    protected (string? Search, int Skip, int Take) Normalize(string? search, int? skip, int? take)
    {
        // Whitespace-only search text becomes an empty string rather than null, and lowercasing
        // follows the current culture.
        search = search?.Trim().ToLower();
        take = Math.Min(take ?? 0, 1000);
        if (take <= 0) take = 30;
        return (search, skip ?? 0, take.Value);
    }

    protected (string? Search, DateTimeOffset StartOn, DateTimeOffset EndsOn, int Skip, int Take) Normalize(
        string? search,
        DateTimeOffset? startOn, DateTimeOffset? endsOn, int? skip, int? take,
        TimeSpan? maxTimeSpan = null)
    {
        search = search?.Trim().ToLower();
        (startOn, endsOn) = Normalize(startOn, endsOn, maxTimeSpan ?? TimeSpan.FromDays(365 * 5));
        (skip, take) = Normalize(skip, take);
        // After the steps above the values are already non-null, so these fallbacks only satisfy
        // the tuple types.
        return (search, startOn ?? DateTimeOffset.MinValue, endsOn ?? DateTimeOffset.MinValue, skip ?? 0, take ?? 30);
    }

    protected (DateTimeOffset StartOn, DateTimeOffset EndsOn) Normalize(DateTimeOffset? startOn, DateTimeOffset? endsOn,
        TimeSpan maxTimeSpan = default)
    {
        return Normalize(startOn ?? DateTimeOffset.MinValue, endsOn ?? DateTimeOffset.MinValue, maxTimeSpan);
    }

    protected (DateTimeOffset StartOn, DateTimeOffset EndsOn) Normalize(DateTimeOffset startOn, DateTimeOffset endsOn,
        TimeSpan maxTimeSpan = default)
    {
        // An open end arrives as MinValue and is not compared here; defaults are applied
        // below.
        if (endsOn != DateTimeOffset.MinValue && endsOn < startOn)
        {
            throw new ArgumentException(Lang.GenericController_Normalize_The_end_date_must_be_greater_than_the_start_date,
                nameof(endsOn));
        }

        // Zero means no limit was given, and a 365-day window is used.
        if (maxTimeSpan == default) maxTimeSpan = TimeSpan.FromDays(365);

        var timeNow = DateTimeOffset.UtcNow;
        var smallerTimeSpan = timeNow.Add(-maxTimeSpan);
        var largerTimeSpan = timeNow.Add(maxTimeSpan);

        // Example with a 30-day limit: a start S and an end S plus 90 days gives the range S to S
        // plus 30 days; with both ends open the range is now minus 30 days to now plus 30 days.
        var span = endsOn - startOn;
        if (startOn != DateTimeOffset.MinValue && Math.Abs(span.TotalSeconds) > maxTimeSpan.TotalSeconds)
        {
            endsOn = startOn.Add(maxTimeSpan);
        }

        // An open start is filled after the span check, so an explicit end is kept and not limited
        // against it.
        if (startOn == DateTimeOffset.MinValue)
        {
            startOn = smallerTimeSpan;
        }

        if (endsOn == DateTimeOffset.MinValue)
        {
            endsOn = largerTimeSpan;
        }

        return (startOn, endsOn);
    }


    protected (TimeSpan StartAt, TimeSpan EndsAt) Normalize(TimeSpan startAt, TimeSpan endsAt)
    {
        // Equal times pass; only an end before the start throws.
        if (endsAt < startAt)
        {
            throw new ArgumentException(
                Lang.The_end_time_must_be_greater_than_the_start_time, nameof(endsAt));
        }

        return (startAt, endsAt);
    }

    protected TModel Map<TModel>(object entity) => _mapper.Map<TModel>(entity);
    protected TModel Map<TModel>(object entity, TModel model) => _mapper.Map(entity, model);
    protected TModel Map<TEntity, TModel>(TEntity entity) => _mapper.Map<TModel>(entity);

    /// <summary>
    /// Mapping is lazy and happens as the consumer iterates. A token given through WithCancellation
    /// also reaches this parameter.
    /// </summary>
    protected async IAsyncEnumerable<TModel> Map<TEntity, TModel>(IEnumerable<TEntity> entities,
        [EnumeratorCancellation] CancellationToken token)
    {
        foreach (var entity in entities)
        {
            // Cancellation ends the sequence quietly instead of throwing, so the consumer just
            // sees fewer items.
            if (token.IsCancellationRequested) break;
            yield return _mapper.Map<TModel>(entity);
            // Completes at once; it only makes the iterator an async method.
            await Task.CompletedTask;
        }
    }

    #endregion

    /// <summary>
    /// Converts a strongly typed source object or a dictionary-like object
    /// into a new strongly typed T by copying the matching writable properties,
    /// without using System.Text.Json.JsonSerializer.
    ///
    /// Supports:
    /// - IDictionary<string, object?> / ExpandoObject
    /// - dynamic typed objects
    /// - POCO objects with properties
    /// </summary>
    protected TModel To<TModel>(object source) where TModel : new()
    {
        // Target types, nested ones included, are created with Activator, so each needs a
        // parameterless constructor.
        object? MapObject(object? src, Type targetType)
        {
            if (src == null) return null;

            var target = Activator.CreateInstance(targetType);
            // Names match case-insensitively, so a source key "userName" fills a target property
            // UserName.
            var targetProperties = targetType.GetProperties()
                .Where(p => p.CanWrite)
                .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);

            // ExpandoObject implements IDictionary<string, object>, so it takes this branch. Any
            // other source contributes its public properties read by reflection.
            IEnumerable<KeyValuePair<string, object?>> sourceValues = src is IDictionary<string, object?> dictionary
                ? dictionary
                : src.GetType().GetProperties()
                    .Select(p => new KeyValuePair<string, object?>(p.Name, p.GetValue(src)));

            foreach (var (name, value) in sourceValues)
            {
                // Unknown names and null values are skipped, leaving the target's default for that
                // property.
                if (!targetProperties.TryGetValue(name, out var property) || value == null) continue;

                var propertyType = property.PropertyType;
                // Assignable values are set as the same reference, so a source list assigned here
                // is shared with the target rather than copied.
                if (propertyType.IsAssignableFrom(value.GetType()))
                {
                    property.SetValue(target, value);
                    continue;
                }

                var isCollection = typeof(IEnumerable).IsAssignableFrom(propertyType) && propertyType != typeof(string);
                if (isCollection)
                {
                    if (value is not IEnumerable items) continue;

                    object? collection;
                    if (propertyType.IsArray)
                    {
                        var elementType = propertyType.GetElementType()!;
                        var elements = new List<object?>();
                        foreach (var item in items)
                        {
                            // Elements that already fit are kept, and others are mapped
                            // recursively as nested objects.
                            elements.Add(elementType.IsInstanceOfType(item) ? item : MapObject(item, elementType));
                        }

                        var array = Array.CreateInstance(elementType, elements.Count);
                        for (var i = 0; i < elements.Count; i++)
                        {
                            array.SetValue(elements[i], i);
                        }

                        collection = array;
                    }
                    else
                    {
                        // Non-array collections take their first generic argument as the element
                        // type, or object when there is none, and are filled through their Add
                        // method. A type without Add leaves the property unset.
                        var elementType = propertyType.GetGenericArguments().FirstOrDefault() ?? typeof(object);
                        collection = Activator.CreateInstance(propertyType);
                        var addMethod = propertyType.GetMethod("Add");
                        if (addMethod == null) continue;

                        foreach (var item in items)
                        {
                            var mapped = elementType.IsInstanceOfType(item) ? item : MapObject(item, elementType);
                            addMethod.Invoke(collection, new[] { mapped });
                        }
                    }

                    property.SetValue(target, collection);
                }
                else if (!propertyType.IsValueType && propertyType != typeof(string))
                {
                    // Nested objects are mapped recursively into a new instance of the property
                    // type.
                    property.SetValue(target, MapObject(value, propertyType));
                }
                else
                {
                    // Conversion tries the type converter first, then Convert.ChangeType, and a
                    // failure in both leaves the default. A string "42" goes to int through
                    // Int32Converter, while a long 5 falls through to ChangeType and becomes 5.
                    var converter = TypeDescriptor.GetConverter(propertyType);
                    if (converter != null && converter.CanConvertFrom(value.GetType()))
                    {
                        try
                        {
                            property.SetValue(target, converter.ConvertFrom(value));
                            continue;
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        property.SetValue(target, Convert.ChangeType(value, propertyType));
                    }
                    catch
                    {
                    }
                }
            }

            return target;
        }

        // Because a null source throws here, MapObject always returns an instance and the cast is
        // not null.
        ArgumentNullException.ThrowIfNull(source);
        return (TModel)MapObject(source, typeof(TModel))!;
    }

    protected Task<IActionResult> OkAsync()
    {
        // Returns an already-completed task for async action signatures.
        return Task.FromResult<IActionResult>(new OkResult());
    }

    /// <summary>
    /// These overloads look up the entity definition through EntityKind from a type parameter, a
    /// Type, an instance or a kind.
    /// </summary>
    [NonAction]
    public EntityDefinition Definition<TEntity>() where TEntity : IRootEntity => EntityKind.Get<TEntity>();

    [NonAction]
    public EntityDefinition Definition(Type entityType) => EntityKind.Get(entityType);

    [NonAction]
    public EntityDefinition Definition(IRootEntity rootEntity) => EntityKind.Get(rootEntity);

    [NonAction]
    public EntityDefinition Definition(EntityKind entity) => EntityKind.Get(entity);
}
