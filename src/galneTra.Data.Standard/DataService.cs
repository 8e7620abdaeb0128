/*
 * Resolves the id of the Owner row matching an organization id and account id pair, and creates
 * that row when none matches. When no organization is given, it uses the organization with the
 * earliest CreatedOn. Lookups go through Cached, keyed by a fixed name plus both ids.
 */
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard;

public class DataService : BaseAPI
{
    private readonly IRepository<Owner> _repository;

    public DataService(IRepository<Owner> repository, Factory factory) : base(factory) => _repository = repository;

    public async Task<long> GetOwner(long? accountId, CancellationToken token)
    {
        // FirstAsync throws when there is no organization at all. Ordering by CreatedOn makes the
        // earliest organization the default.
        var organization = await _repository.Of<Organization>(true).OrderBy(e => e.CreatedOn).Select(e => new { e.Id }).FirstAsync(token);
        return await GetOwner(organization.Id, accountId, token);
    }

    public async Task<long> GetOwnerOrganization(long? organizationId, CancellationToken token)
    {
        // A null organizationId leaves both ids null, so Invoke falls back to the earliest
        // organization.
        return await GetOwner(organizationId, null, token);
    }

    public async Task<long> GetPlatform(CancellationToken token)
    {
        var organization = await _repository.Of<Organization>(true).OrderBy(e => e.CreatedOn).Select(e => new { e.Id }).FirstAsync(token);
        return await GetOwner(organization.Id, null, token);
    }

    private async Task<long> GetOwner(long? organizationId = null, long? accountId = null, CancellationToken token = default)
    {
        // Every public entry point reaches here with the same nameof(GetPlatform) name, so the two
        // ids alone tell the calls apart.
        return await Cached($"{nameof(GetPlatform)}", organizationId, accountId, () => Invoke(organizationId, accountId, token));

        async Task<long> Invoke(long? ownerOrganizationId, long? ownerAccountId, CancellationToken cancellationToken)
        {
            // With both ids null it recurses with the earliest organization, so (null, null)
            // becomes (firstOrgId, null).
            if (!ownerOrganizationId.HasValue && !ownerAccountId.HasValue)
            {
                var organization = await _repository.Of<Organization>(true).OrderBy(e => e.CreatedOn).Select(e => new { e.Id }).FirstAsync(cancellationToken);
                return await GetOwner(organization.Id, null, cancellationToken);
            }

            // Both columns must match, so (org 5, no account) and (org 5, account 9) are separate
            // owners.
            var model = await _repository.Of<Owner>(true)
                                         .FirstOrDefaultAsync(e => e.OrganizationId == ownerOrganizationId && e.AccountId == ownerAccountId, cancellationToken);

            if (model is not null)
                return model.Id;

            model = new Owner
            {
                OrganizationId = ownerOrganizationId,
                AccountId = ownerAccountId
            };

            await _repository.Of<Owner>(true).AddAsync(model, cancellationToken);
            // After AddAsync the model must carry an id of at least 1, or an
            // ArgumentOutOfRangeException is thrown.
            ArgumentOutOfRangeException.ThrowIfLessThan(model.Id, 1, $"Owner Id cannot be less than 1, got {model.Id}");

            return model.Id;
        }
    }
}
