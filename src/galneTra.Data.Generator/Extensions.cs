using Bogus;

using galneTra.Data.Generator.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.API;

using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.Generator;

/// <summary>
/// Provides extended methods for <see cref="IServiceCollection"/>.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Registers all service dependency injection.
    /// </summary>
    /// <param name="services">
    /// A specifies the contract for a collection of service descriptions.
    /// </param>
    /// <returns>
    /// A reference to <see cref="IServiceCollection"/>.
    /// </returns>
    public static IServiceCollection AddIDataGenerator(this IServiceCollection services) => services
        .AddScoped<IDataGenerator, DataGenerator>()
        .AddScoped<Faker>()
        .AddScoped<AccountFaker>()
        .AddScoped<StudyFaker>()
        .AddScoped<EconomatFaker>();
}
