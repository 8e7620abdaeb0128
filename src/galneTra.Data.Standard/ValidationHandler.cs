/*
 * Checks an entity before it is added to a repository. Each organization, staff, account or owner
 * id it carries must point to an existing row. Its number is generated when empty and otherwise
 * checked for duplicates. BeforeAdd runs the id checks in a fixed order through the local
 * ValidateId, stops at the first failure, and aborts the add with that result. Referenced rows and
 * duplicate numbers are read through one repository, which is created on first use.
 */
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Hr.Definition;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using static galneTra.Platform.Standard.Lang;

namespace galneTra.Data.Standard;

public class ValidationHandler<T> : RepositoryInterceptor<T>
    where T : class, IRootEntity, IHaveId
{
    /// <summary>
    /// Lazy, so the repository is requested from the factory only when a check first queries it,
    /// not when the handler is constructed.
    /// </summary>
    private readonly Lazy<IRepository<T>> _repository;

    public ValidationHandler(Factory factory) : base(factory)
        => _repository = new Lazy<IRepository<T>>(factory.New<IRepository<T>>);

    public override async Task BeforeAdd(RepositoryInterceptorEventArgs<T> arg, CancellationToken token)
    {
        // Starts as success, and each check below runs only while the result is still OK, so the
        // first failing reference decides the abort result and later queries are skipped.
        var result = Ok;

        if (result.IsOk() && arg.Entity is IHaveOrganization haveOrganization)
            result = await ValidateId<Organization>(haveOrganization.OrganizationId);

        // The plain and long? forms are separate interfaces, so an entity implementing both is
        // checked once for each.
        if (result.IsOk() && arg.Entity is IHaveOrganization<long?> haveOrganizationLongNull)
            result = await ValidateId<Organization>(haveOrganizationLongNull.OrganizationId);

        if (result.IsOk() && arg.Entity is IHaveStaff haveStaff)
            result = await ValidateId<galneTra.Platform.Models.Hr.Staff>(haveStaff.StaffId);

        if (result.IsOk() && arg.Entity is IHaveStaff<long?> haveStaffLongNull)
            result = await ValidateId<galneTra.Platform.Models.Hr.Staff>(haveStaffLongNull.StaffId);

        if (result.IsOk() && arg.Entity is IHaveAccount haveAccount)
            result = await ValidateId<Account>(haveAccount.AccountId);

        if (result.IsOk() && arg.Entity is IHaveAccount<long?> haveAccountLongNull)
            result = await ValidateId<Account>(haveAccountLongNull.AccountId);

        // Owner ids are looked up as accounts, the same as account ids.
        if (result.IsOk() && arg.Entity is IHaveOwner haveOwner)
            result = await ValidateId<Account>(haveOwner.OwnerId);

        if (result.IsOk() && arg.Entity is IHaveOwner<long?> haveOwnerLongNull)
            result = await ValidateId<Account>(haveOwnerLongNull.OwnerId);

        // On success nothing is aborted, and the only change to the entity is a number that may
        // have been generated.
        if (result.IsFailure()) arg.Abort(result);
        return;

        async Task<IActionResult> ValidateId<TEntity>(long? entityId) where TEntity : class, IRootEntity, IHaveId
        {
            try
            {
                // A missing or empty id counts as valid, so optional references pass without a
                // query.
                if (entityId.IsEmpty())
                    return Ok;

                // Query filters are ignored, so a referenced row hidden by a filter still counts
                // as existing.
                var entity = await _repository.Value.Of<TEntity>().IgnoreQueryFilters().FirstOrDefaultAsync(e => e.Id == entityId, token);

                if (entity == null)
                    return NotFoundAt<TEntity>(entityId);

                // The number rule runs inside each id check, after the referenced row was found.
                // Once a number is generated it is no longer empty, so a later check goes on to
                // the duplicate test.
                if (arg.Entity is IHaveNumber haveNumber)
                {
                    if (haveNumber.Number.IsEmpty())
                    {
                        // Builds the first letter of the added entity's kind name in upper
                        // case, then random parts of 2, 3 and 4 characters, joined by hyphens.
                        haveNumber.Number = $"{char.ToUpper(typeof(T).Kind().GetName().FirstOrDefault())}{GenerateNumber(2)}-{GenerateNumber(3)}-{GenerateNumber(4)}";
                        return Ok;
                    }

                    // The number must be unique among rows with the same organization id. The e.Id
                    // != arg.Entity.Id term keeps the entity from matching itself.
                    if (haveNumber is IHaveOrganization haveOrganization)
                    {
                        var result = haveNumber.Number.NotEmpty() && await _repository.Value.Of<T>().AnyAsync(e => ((IHaveNumber)e).Number == haveNumber.Number && ((IHaveOrganization)e).OrganizationId == haveOrganization.OrganizationId && e.Id != arg.Entity.Id, token);

                        if (result)
                            return Error(Please_change_the_number_and_try_again_, title: string.Format(A__0__with_this_number_exist, typeof(T).Kind().GetName()));
                    }
                    else
                    {
                        // Without an organization, the number must be unique across all rows of T.
                        var result = haveNumber.Number.NotEmpty() && await _repository.Value.Of<T>().AnyAsync(e => ((IHaveNumber)e).Number == haveNumber.Number && e.Id != arg.Entity.Id, token);

                        if (result)
                            return Error(Please_change_the_number_and_try_again_, title: string.Format(A__0__with_this_number_exist, typeof(T).Kind().GetName()));
                    }

                }
                return Ok;
            }
            catch (Exception exception)
            {
                // Any exception from a query becomes an error result, which BeforeAdd then uses to
                // abort the add.
                return Error(exception);
            }
        }
    }

    /// <summary>
    /// Returns a random string of the given length from Randomizer; the calls here pass 2, 3 or 4
    /// instead of the default 8.
    /// </summary>
    private string GenerateNumber(int size = 8) => Randomizer.Generate(size);
}
