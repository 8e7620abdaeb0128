/*
 * Checks repository adds against the current pricing plan. When a Student is added, it finds the
 * plan limit whose Number equals the entity type name and counts existing records. If that count
 * has reached the limit, it aborts the add with a LicenseException that names the next plan in
 * listing order. The pricing is resolved lazily, once per interceptor instance.
 */
using galneTra.Cms.Standard;
using galneTra.Data.Standard;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Licenses;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Finances.Pricings;
using Microsoft.AspNetCore.Identity;

namespace galneTra.Cms.Sdk;

/// <summary>
/// Licenses validation before add.
/// </summary>
/// <param name="factory">The service factory constructor.</param>
/// <typeparam name="TEntity">The entity type.</typeparam>
public class LicenseInterceptor<TEntity>(Factory factory) : RepositoryInterceptor<TEntity>(factory) where TEntity : class, IRootEntity, IHaveId
{
    /// <inheritdoc />
    public override async Task BeforeAdd(RepositoryInterceptorEventArgs<TEntity> arg, CancellationToken token)
    {
        if (arg.Entity is Student)
        {
            // If the pricing is null or has no entry for this type name, the add goes ahead
            // unchecked.
            var limit = _pricing.Value?.Limits.FirstOrDefault(e => e.Number == typeof(TEntity).Name);

            if (limit is not null)
            {
                var utcNow = DateTimeOffset.UtcNow;
                
                // A limit without a value means no cap. For Account, only confirmed, undeleted
                // accounts that are not locked out at this moment are counted. Any other type
                // counts every row. For example, with a limit of 50 and 50 rows, 50 >= 50 stops
                // the 51st add.
                if (limit.Value.HasValue && (limit.Number == nameof(Account)
                    ? await arg.Repository.Of<Account>(true).CountAsync(e => e.EmailConfirmed && ((e.LockoutEnd == null) || (e.LockoutEnd < utcNow)) && e.DeletedOn == null, token)
                    : await arg.Repository.CountAsync(token)) >= limit.Value)
                {
                    // The count reported in the exception is always the full repository count,
                    // even when Account was counted with filters.
                    var count = await arg.Repository.CountAsync(token);
                    // The next plan is the seeded pricing whose ListingOrder is one above the
                    // current Order. At the highest plan there is none, so next?.Name is null.
                    var next = CmsSdkSetting.LicensePricingSeed().FirstOrDefault(e => e.ListingOrder == _pricing.Value.Order + 1);
                    
                    arg.Abort(new LicenseException(typeof(TEntity).Name, count, limit.Value, _pricing.Value.Name, next?.Name));
                }
            }
        }
    }
    
    /// <summary>
    /// The current license pricing.
    /// </summary>
    private readonly Lazy<PricingModel> _pricing = new(factory.NewOrDefault<PricingModel>);
}
