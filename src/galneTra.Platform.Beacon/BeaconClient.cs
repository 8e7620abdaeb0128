/*
 * Listens on the local network for beacons sent by BeaconServer and keeps each one's address and
 * last advertised time. Start creates a Probe whose BeaconsUpdated handler writes into a shared
 * concurrent dictionary, and GetServers reads that dictionary. Stop or DisposeAsync halts the
 * probe, and the list stays empty until Start has run.
 */
using BeaconLib;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Entities;
using System.Collections.Concurrent;

namespace galneTra.Platform.Beacon
{
    public class BeaconClient : BaseAPI, IAsyncDisposable
    {
        private Probe _probe = null;
        /// <summary>
        /// Keyed by the beacon data, so a second server with the same machine and user name
        /// replaces the first. Entries are only added or replaced, never removed.
        /// </summary>
        private ConcurrentDictionary<string, (Uri Address, DateTime LastUpdated)> _servers = new();

        public BeaconClient(Factory factory) : base(factory)
        {
        }

        public Task Start()
        {
            _probe = new Probe(Lang.AppName);
            _probe.BeaconsUpdated += beacons =>
            {
                foreach (var beacon in beacons)
                {
                    _servers.AddOrUpdate(beacon.Data, (beacon.Address.ToUri(), beacon.LastAdvertised), (_, _) => (beacon.Address.ToUri(), beacon.LastAdvertised));
                }
            };
            _probe.Start();
            return Task.CompletedTask;
        }

        public IEnumerable<(string MachineName, Uri Address, DateTime LastUpdated)> GetServers()
        {
            if (_servers is not { })
                yield break;
            // Enumerating a ConcurrentDictionary does not throw while the probe handler updates
            // it. Changes made during the loop may or may not appear.
            foreach (var (data, (address, lastUpdated)) in _servers)
            {
                yield return (data, address, lastUpdated);
            }
        }

        public Task Stop()
        {
            _probe?.Stop();
            return Task.CompletedTask;
        }

        public async ValueTask DisposeAsync()
        {
            await Stop();
        }
    }
}
