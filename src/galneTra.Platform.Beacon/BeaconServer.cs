/*
 * Announces this machine on the local network for as long as the host runs. Start works out the
 * web port from configuration, then creates and starts a Beacon of the app's type carrying the
 * machine and user name. The host reaches Start and Stop through StartAsync and StopAsync, and
 * disposal also stops the beacon.
 */
using BeaconLib;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace galneTra.Platform.Beacon
{
    public class BeaconServer : BaseAPI, IAsyncDisposable, IHostedService
    {
        private readonly ISetting<BusinessSetting> _businessSetting;
        private readonly ISetting<MachineSetting> _machineSetting;
        private BeaconLib.Beacon _beacon = null;

        public BeaconServer(Factory factory,
            ISetting<MachineSetting> machineSetting,
            ISetting<BusinessSetting> businessSetting) : base(factory)
        {
            _machineSetting = machineSetting;
            _businessSetting = businessSetting;
        }

        public Task Start()
        {
            var url = _factory.New<IConfiguration>().GetSection("Kestrel:Endpoints:Http").GetValue<string>("Url") ?? _factory.New<IConfiguration>().GetValue<string>("ASPNETCORE_URLS");
            var validUrl = Uri.TryCreate(url, UriKind.Absolute, out var uri);
            var port = validUrl ? uri.Port : _factory.New<IConfiguration>().GetValue<int?>("ASPNETCORE_PORT") ?? 80;
            // BeaconClient's Probe uses the same Lang.AppName, so both sides share one beacon
            // type. The checked cast throws OverflowException for a configured port outside 0 to
            // 65535 instead of wrapping it.
            _beacon = new BeaconLib.Beacon(Lang.AppName ?? string.Empty, checked((ushort)port));
            // BeaconClient keys its server list by this text, for example "PC1/admin".
            _beacon.BeaconData = _machineSetting.Value.Name + "/" + _machineSetting.Value.UserName;
            _beacon.Start();
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            _beacon?.Stop();
            return Task.CompletedTask;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            return Start();
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            return Stop();
        }

        public async ValueTask DisposeAsync()
        {
            await Stop();
        }
    }
}
