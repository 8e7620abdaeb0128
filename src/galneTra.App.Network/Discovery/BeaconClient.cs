/*
 * Collects discovery beacons in the background and keeps the most recently received address and
 * last-seen time for each server name. Start launches a task that reads beacons from a Discovered
 * listener until its token is cancelled. Each beacon is upserted into a concurrent map keyed by
 * name, which GetServers enumerates while the task may still be writing. Stop, which DisposeAsync
 * also calls, cancels the token, waits for the task and releases the token source.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using galneTra.App.Network.Discovery.Discovered;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Constructs.API;

namespace galneTra.App.Network.Discovery;

public class BeaconClient(Factory factory)
    : BaseAPI(factory), IAsyncDisposable
{
    private readonly ConcurrentDictionary<string, (Uri Uri, DateTimeOffset LastSeen)> _servers = new();
    private CancellationTokenSource? _cts;
    private Task? _listenTask;

    public Task Start()
    {
        _cts = new CancellationTokenSource();
        var discovered = new Discovered.Discovered();

        _listenTask = Task.Run(async () =>
        {
            try
            {
                await foreach (var beacon in discovered.ListenAsync(_cts.Token))
                {
                    // A later beacon with the same name replaces the stored pair, so only the last
                    // one received for each name is kept.
                    _servers.AddOrUpdate(beacon.Name, (beacon.Uri, beacon.LastSeen),
                        (_, _) => (beacon.Uri, beacon.LastSeen));
                }
            }
            catch (OperationCanceledException) { }
        }, _cts.Token);

        return Task.CompletedTask;
    }

    public IEnumerable<(string Name, Uri Uri, DateTimeOffset LastSeen)> GetServers()
    {
        if (_servers is null) yield break;
        foreach (var (name, (uri, lastSeen)) in _servers)
            yield return (name, uri, lastSeen);
    }

    public async Task Stop()
    {
        if (_cts is not null)
        {
            // Cancelling first lets the listen loop end, so the awaited task can complete instead
            // of hanging.
            await _cts.CancelAsync();
            if (_listenTask is not null)
                try { await _listenTask; } catch (OperationCanceledException) { }
            _cts.Dispose();
            // Clearing the source makes a second Stop or DisposeAsync call do nothing.
            _cts = null;
        }
    }

    public async ValueTask DisposeAsync() => await Stop();
}
