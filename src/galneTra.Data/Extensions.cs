using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Data.Fakes;
using galneTra.Data.Migrators;
using galneTra.Data.Standard;
using galneTra.Data.Templates;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Definitions;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data;

/// <summary>
/// Contains extensions methods that resolve data services related functionalities with
/// dependency injection.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Add the migrator classes of the module.
    /// </summary>
    public static IServiceCollection AddMigrators(this IServiceCollection services) => services
        .AddScoped<DataMigrator, AccountAddressMigrator>()
        .AddScoped<DataMigrator, MembershipMigrator>();

    /// <summary>
    /// Add the fakers of the module.
    /// </summary>
    public static IServiceCollection AddFakes(this IServiceCollection services) => services
        .AddScoped<Fake>()
        .AddScoped<IFake<Account>, AccountFaker>()
        .AddScoped<IFake<Address>, AddressFaker>()
        .AddScoped<IFake<Staff>, StaffFaker>();
}
