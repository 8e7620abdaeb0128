using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Security.Standard;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.API;

/// <summary>
/// Represents the constructs service.
/// </summary>
/// <typeparam name="TService">The type of the service.</typeparam>
public abstract class BaseAPI<TService> : BaseAPI
    where TService : class
{
    // lazy primary service logger
    readonly Lazy<ILogger<TService>> _lazyLogger;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseAPI{TService}"/> class.
    /// </summary>
    /// <param name="factory">The service factory.</param>
    protected BaseAPI(Factory factory)
        : base(factory)
    {
        // The logger is created on first use, so services that never log never resolve one.
        _lazyLogger = new Lazy<ILogger<TService>>(factory.New<ILogger<TService>>);
    }

    // resolved primary service logger instance
    protected ILogger<TService> _logger => _lazyLogger.Value;

    // resolved authorization service instance
    protected IAuthzService _authz => Lazy<IAuthzService>(_factory.New<IAuthzService>, nameof(_authz));

    // resolved account service instance
    protected IAccountService _accounts => Lazy<IAccountService>(_factory.New<IAccountService>, nameof(_accounts));
}

/// <summary>
/// Represents the constructs service.
/// </summary>
/// <typeparam name="T">The type of the entity.</typeparam>
/// <typeparam name="TService">The type of the service.</typeparam>
public abstract class BaseAPI<T, TService> : BaseAPI<TService>
    where T : class, IRootEntity, IHaveId
    where TService : class
{
    // lazy primary entity service
    readonly Lazy<IRepository<T>> _lazyRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseAPI{T, TService}"/> class.
    /// </summary>
    /// <param name="factory">The service factory.</param>
    protected BaseAPI(Factory factory)
        : base(factory)
    {
        // The repository is resolved on first access, which keeps construction cheap for services
        // that never touch data.
        _lazyRepository = new Lazy<IRepository<T>>(factory.New<IRepository<T>>);
    }

    // resolved primary entity service instance
    protected IRepository<T> _repository => _lazyRepository.Value;

    /// <summary>
    /// Asynchronously gets the <see cref="Organization.Id"/>.
    /// </summary>
    protected async Task<long?> OrganizationId(IRootEntity? entity)
    {
        if (entity is null)
        {
            return default;
        }
        // Direct properties are checked first; only when they give nothing does the slower
        // definition resolver run.
        var organizationId = entity switch
        {
            Organization org => org.Id,
            IHaveOrganization owned => owned.OrganizationId,
            IHaveOrganization<long?> nullable => nullable.OrganizationId,
            _ => default(long?)
        };
        // OrNull turns an empty id into null so the emptiness check below treats both the same.
        organizationId = organizationId.OrNull();
        // attempt resolving from entity definition, if not resolved
        if (organizationId.IsEmpty())
        {
            // Entities without a definition or without a resolver keep an empty result and fall
            // through to null.
            var definition = EntityKind.Get(entity);
            if (definition?.GetOrganization != null)
            {
                //attempt to resolver
                organizationId = await definition.GetOrganization(entity, _repository.Db(), Request.HttpContext.RequestAborted);
            }
        }
        // An empty resolved id is normalized to null, so callers only ever see a real id or null.
        return organizationId.IsEmpty() ? default : organizationId;
    }
}
