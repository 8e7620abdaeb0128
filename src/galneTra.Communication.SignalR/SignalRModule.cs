/*
 * Registers SignalR with the shared JSON serializer options and maps the events hub at /events
 * behind authorization. Detailed errors reach clients only in development.
 */
using galneTra.Platform.Modulus;
using galneTra.Platform.Models.Settings;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Communication.SignalR
{
    [AppModule(SkipOnDev = true)]
    public class SignalRModule : AppModule
    {
        private readonly Settings _settings;

        public SignalRModule(Settings settings)
        {
            _settings = settings;
        }

        public override void ConfigureServices(IServiceCollection services)
        {
            // Assigning PayloadSerializerOptions replaces the protocol's default JSON options with
            // the instance from the settings.
            services
                .AddSignalR((o) => { o.EnableDetailedErrors = Platform.Models.Settings.SettingBase.IsDev; })
                .AddJsonProtocol(op => op.PayloadSerializerOptions = _settings.JsonSetting);
        }

        public override void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints)
        {
            // Unauthenticated requests are refused, so every hub connection has a signed-in
            // account to group by.
            endpoints.MapHub<EventsHub>("/events").RequireAuthorization();
        }
    }
}
