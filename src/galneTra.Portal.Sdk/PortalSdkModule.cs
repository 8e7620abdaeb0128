/*
 * Wires the portal SDK into dependency injection. It registers the SDK clients as transient and
 * replaces the generic repository interceptor with LicenseInterceptor. It also exposes the license
 * client's default pricing as a singleton. The interceptor reads that pricing before a Student is
 * added and aborts the add once the plan's limit is reached, naming the next plan up.
 */
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.ViewModels.Shared.Licenses;
using galneTra.Portal.Sdk.Communication;
using galneTra.Portal.Sdk.Licensing;
using galneTra.Security.Standard;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Academics.Models.Schools;
using System.Linq;
using System.Globalization;
using galneTra.Portal.ViewModels.Definitions;
using galneTra.Communication.Standard;

namespace galneTra.Portal.Sdk
{
    public class PortalSdkModule : AppModule
    {
        public void ConfigureServices(IServiceCollection services, ILogger<PortalSdkModule> logger)
        {
            services.AddTransient(typeof(INewsletterClient), typeof(Communication.NewsletterClient));

            services.AddTransient<OrderSdkClient>();
            services.AddTransient<BusinessSdkClient>();
            services.AddTransient<LicenseValidator>();
            services.AddTransient<LicenseSdkClient>();
            services.AddTransient<DeliveryBatchClient>();

            // Open generic mapping: every RepositoryInterceptor<T> request resolves to
            // LicenseInterceptor<T>.
            services.AddTransient(typeof(Platform.Standard.Models.Definition.Shared.RepositoryInterceptor<>), typeof(LicenseInterceptor<>));

            // The factory runs once, on first request, using a transient license client. The
            // resulting default pricing is then shared for the app's lifetime.
            services.AddSingleton(provider =>
            {
                var pricing = provider.GetRequiredService<LicenseSdkClient>().DefaultLicense;
                return pricing;
            });

            // TryAdd leaves any Cryptography registration made earlier in place.
            services.TryAddSingleton<Cryptography>();
        }
    }

    public class LicenseInterceptor<TEntity> : Platform.Standard.Models.Definition.Shared.RepositoryInterceptor<TEntity>
        where TEntity : class, Platform.Standard.Models.Entities.IRootEntity, Platform.Standard.Models.Entities.IHaveId
    {
        private readonly System.Lazy<PricingModel> _pricing;

        public LicenseInterceptor(Platform.Standard.Constructs.Types.Factory factory) : base(factory)
        {
            // The pricing is resolved on first use, not at construction. NewOrDefault may yield
            // null, which the null-conditional check below treats as "no limits".
            _pricing = new System.Lazy<PricingModel>(factory.NewOrDefault<PricingModel>);
        }
        public override async Task BeforeAdd(Platform.Standard.Models.Definition.Shared.RepositoryInterceptorEventArgs<TEntity> arg, CancellationToken token)
        {
            // Only Student entities are checked, and only when the pricing holds a limit whose
            // Number equals the entity type's name.
            if (arg.Entity is Student && _pricing.Value?.Limits.FirstOrDefault(e => e.Number == typeof(TEntity).Name) is PricingLimitModel limit)
            {
                var utcNow = DateTimeOffset.UtcNow;
                if (limit.Value is int size)
                {
                    // A limit named "Account" counts only accounts that have confirmed their
                    // email, are not deleted, and have no lockout or one that has already ended.
                    // Any other name counts every row in the repository.
                    var count = limit.Number switch
                    {
                        "Account" => await arg.Repository
                            .Of<Platform.Models.Security.Identity.Account>(true)
                            .CountAsync(e => e.EmailConfirmed && (e.LockoutEnd == null || e.LockoutEnd < utcNow) && e.DeletedOn == null, token),

                        _ => await arg.Repository.CountAsync(token)
                    };

                    // Reaching the limit blocks the add. For example, with a limit of 50 and 50
                    // counted, adding a 51st is aborted.
                    if (count >= limit.Value)
                    {
                        var (_, country, currency) = CultureExtensions.Get(CultureInfo.CurrentUICulture);

                        var total = await arg.Repository.CountAsync(token);
                        // The suggested upgrade is the seeded plan whose ListingOrder is one above
                        // the current one, so current order 2 looks for 3. If none exists, the
                        // upgrade name is null.
                        var pricing = SdkSetting.ServerPricingSeed(country, currency)
                            .FirstOrDefault(e => e.ListingOrder == (_pricing.Value.ListingOrder + 1));

                        // Abort carries the entity name, the total row count, the limit, the
                        // current plan name and the suggested plan name.
                        arg.Abort(new LicenseException(typeof(TEntity).Name, total, limit.Value, _pricing.Value.Name, pricing?.Name));
                    }
                }
            }
        }
    }
}
