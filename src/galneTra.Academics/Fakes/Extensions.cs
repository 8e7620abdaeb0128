/*
 * Registers the academics fake-data generators with dependency injection, each with a scoped
 * lifetime so one instance serves a whole scope.
 */
using galneTra.Academics.Finance.Fakes;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Schools.Fakes;
using galneTra.Academics.Studies.Fakes;
using galneTra.Data;
using galneTra.Data.Fakes;
using galneTra.Platform.Models.Shared.Definition;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Academics.Fakes
{
    public static class Extensions
    {
        public static IServiceCollection AddAcademicsFakes(this IServiceCollection services)
        {
            // DbFaker is registered twice, once as itself and once under IDbFaker. Because these
            // are separate registrations, each one yields its own instance within a scope.
            return services.AddScoped<DbFaker>()
                .AddScoped<IDbFaker, DbFaker>()
                .AddScoped<IFake<Student>, StudentFaker>()
                .AddScoped<StudyFaker>()
                .AddScoped<EconomatFaker>();
        }
    }
}
