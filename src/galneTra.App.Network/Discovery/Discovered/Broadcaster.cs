/*
 * Announces a named service URI over UDP multicast and discovers such announcements. StartAsync
 * creates a Broadcaster, which keeps one UdpClient per IPv4 address on interfaces that are up,
 * multicast-capable and not loopback, and sends a JSON beacon of name, URI and Unix-seconds
 * timestamp to a fixed group and port on every heartbeat. ListenAsync joins the same group and
 * port and yields every datagram that parses into a BeaconState. Inside the Broadcaster, the
 * heartbeat loop and the network-change handler share the socket dictionary under one lock. The
 * caller must dispose the returned object to stop sending and close the sockets.
 */
using System.Net;
using System.Net.Sockets;
using System.Buffers;
using System.Text.Json;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace galneTra.App.Network.Discovery.Discovered;

public sealed partial class Discovered
{
    /// <summary>
    /// Sender and listener both use these values, so changing one side alone breaks discovery. A
    /// TTL of 1 keeps beacons from being forwarded past the local subnet's first router.
    /// </summary>
    private static readonly IPAddress _multicastGroup = IPAddress.Parse("239.255.42.99");
    private static readonly TimeSpan _defaultHeartbeat = TimeSpan.FromSeconds(5);
    private const int _multicastPort = 42000;
    private const int _multicastTtl = 1;
    private const int _maxPacketSize = 1024;

    /// <summary>
    /// Everything starts synchronously, and Task.FromResult only wraps the result. A null heartbeat
    /// means 5 seconds. Cancelling the token stops the send loop, but the sockets stay open until
    /// DisposeAsync runs.
    /// </summary>
    public Task<IAsyncDisposable> StartAsync(string name, Uri uri, TimeSpan? heartbeat = null,
        CancellationToken token = default)
    {
        var broadcaster = new Broadcaster(name, uri, heartbeat ?? _defaultHeartbeat, token);
        broadcaster.Start();
        return Task.FromResult<IAsyncDisposable>(broadcaster);
    }

    public async IAsyncEnumerable<BeaconState> ListenAsync([EnumeratorCancellation] CancellationToken ct = default)
    {
        using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        // The rented array can be longer than 1024 bytes, so a datagram longer than the limit can
        // still be received. ParseBeacon then rejects it by length.
        var buffer = ArrayPool<byte>.Shared.Rent(_maxPacketSize);
        try
        {
            // Allow multiple processes to bind to the same multicast port
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(new IPEndPoint(IPAddress.Any, _multicastPort));
            // IPAddress.Any as the interface lets the operating system choose which interface
            // joins the group.
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                new MulticastOption(_multicastGroup, IPAddress.Any));

            while (!ct.IsCancellationRequested)
            {
                int receivedBytes;
                try
                {
                    // Cancellation surfaces here as OperationCanceledException, which ends the
                    // enumeration without throwing to the consumer.
                    receivedBytes = await socket.ReceiveAsync(buffer, SocketFlags.None, ct);
                }
                catch (Exception ex) when (ex is OperationCanceledException or ObjectDisposedException)
                {
                    yield break;
                }
                catch (SocketException)
                {
                    // A SocketException on one receive drops only that read, and listening
                    // continues.
                    continue;
                }


                // Malformed or incomplete beacons are skipped silently rather than ending the
                // stream.
                if (ParseBeacon(buffer.AsSpan(0, receivedBytes)) is { } state)
                    yield return state;
            }
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(buffer);
        }
    }

    /// <summary>
    /// Returns null for empty or oversized data, invalid JSON, a missing name or uri, a uri the Uri
    /// constructor rejects (for example a relative one), or an out-of-range timestamp. LastSeen is
    /// the sender's clock, not the receive time.
    /// </summary>
    private static BeaconState? ParseBeacon(ReadOnlySpan<byte> data)
    {
        if (data.IsEmpty || data.Length > _maxPacketSize)
            return null;

        try
        {
            var packet = JsonSerializer.Deserialize(data, BeaconJsonContext.Default.BeaconPacket);
            if (string.IsNullOrEmpty(packet.Name) || string.IsNullOrEmpty(packet.Uri))
                return null;

            return new BeaconState(packet.Name, new Uri(packet.Uri),
                DateTimeOffset.FromUnixTimeSeconds(packet.Timestamp));
        }
        catch
        {
            return null;
        }
    }

    // ── Beacon state ─────────────────────────────────────────────────────────────
    public readonly record struct BeaconState(string Name, Uri Uri, DateTimeOffset LastSeen);

    // ── Internal broadcaster ─────────────────────────────────────────────────────
    private sealed class Broadcaster : IAsyncDisposable
    {
        private readonly string _name;
        private readonly Uri _uri;
        private readonly TimeSpan _heartbeat;
        /// <summary>
        /// Linked to the caller's token, so either that token or DisposeAsync stops the heartbeat
        /// loop.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        /// <summary>
        /// Serializes replacing, snapshotting and clearing _sockets across network-change event
        /// threads, the send loop and disposal.
        /// </summary>
        private readonly Lock _lock = new();
        /// <summary>
        /// Reused for every serialization. This is sound because only the heartbeat loop writes to
        /// it, and each send is awaited before the next Clear.
        /// </summary>
        private readonly ArrayBufferWriter<byte> _bufferWriter = new(_maxPacketSize);

        /// <summary>
        /// Keyed by local IPv4 address. RebuildSockets swaps the whole dictionary for a new one.
        /// </summary>
        private Dictionary<IPAddress, UdpClient> _sockets = new();

        private Task _heartbeatTask = Task.CompletedTask;

        public Broadcaster(string name, Uri uri, TimeSpan heartbeat, CancellationToken externalToken)
        {
            _name = name;
            _uri = uri;
            _heartbeat = heartbeat;
            _cts = CancellationTokenSource.CreateLinkedTokenSource(externalToken);
        }

        /// <summary>
        /// Sockets are built before the first beacon is sent. If subscribing to NetworkChange
        /// throws, sending continues with the initial sockets, which are then never rebuilt.
        /// </summary>
        public void Start()
        {
            RebuildSockets();
            try
            {
                NetworkChange.NetworkAddressChanged += OnNetworkChanged;
                NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
            }
            catch (SocketException)
            {
            }
            
            _heartbeatTask = HeartbeatLoopAsync(_cts.Token);
        }

        /// <summary>
        /// Unsubscribes before cancelling so that later network events stop rebuilding sockets. It
        /// awaits the loop so no send is still using a client when the clients are disposed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            NetworkChange.NetworkAddressChanged -= OnNetworkChanged;
            NetworkChange.NetworkAvailabilityChanged -= OnNetworkChanged;
            await _cts.CancelAsync();
            try { await _heartbeatTask; } catch (OperationCanceledException) { }

            using (_lock.EnterScope())
            {
                foreach (var client in _sockets.Values)
                    client.Dispose();
                _sockets.Clear();
            }

            _cts.Dispose();
        }

        // ── Send loop ────────────────────────────────────────────────────────────
        private async Task HeartbeatLoopAsync(CancellationToken ct)
        {
            // The do-while sends the first beacon immediately, then one per tick. Cancellation
            // makes WaitForNextTickAsync throw, which ends the task.
            using var timer = new PeriodicTimer(_heartbeat);
            do
                await SendBeaconsAsync(ct);
            while (await timer.WaitForNextTickAsync(ct).ConfigureAwait(false));
        }

        private async Task SendBeaconsAsync(CancellationToken ct)
        {
            // Taking a snapshot means sends run without holding the lock. A rebuild during the
            // sends may dispose a snapshotted client, which the catch below absorbs.
            UdpClient[] snapshot;
            using (_lock.EnterScope())
                snapshot = _sockets.Values.ToArray();

            var multicastEndpoint = new IPEndPoint(_multicastGroup, _multicastPort);
            var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            var isLocalhost = IsLocalhost(_uri.Host);
            ReadOnlyMemory<byte> packetData = default;

            // Pre-serialize the shared packet just once
            if (!isLocalhost)
            {
                _bufferWriter.Clear();
                using (var writer = new Utf8JsonWriter(_bufferWriter))
                {
                    try
                    {
                        var packet = new BeaconPacket(_name, _uri.ToString(), timestamp);
                        JsonSerializer.Serialize(writer, packet, BeaconJsonContext.Default.BeaconPacket);
                        packetData = _bufferWriter.WrittenMemory;
                        // An oversized shared packet skips this whole tick for every interface.
                        if (packetData.Length > _maxPacketSize)
                            return;
                    }
                    catch { return; }
                }
            }

            foreach (var client in snapshot)
            {
                try
                {
                    if (isLocalhost)
                    {
                        var localIp = ((IPEndPoint)client.Client.LocalEndPoint!).Address;
                        var localUri = new UriBuilder(_uri) { Host = localIp.ToString() }.Uri;

                        _bufferWriter.Clear();
                        using (var writer = new Utf8JsonWriter(_bufferWriter))
                        {
                            try
                            {
                                var packet = new BeaconPacket(_name, localUri.ToString(), timestamp);
                                JsonSerializer.Serialize(writer, packet, BeaconJsonContext.Default.BeaconPacket);
                                packetData = _bufferWriter.WrittenMemory;
                                // Here an oversized packet skips only this interface.
                                if (packetData.Length > _maxPacketSize)
                                    continue;
                            }
                            catch { continue; }
                        }
                    }

                    // Outside the loopback case, packetData is the single packet serialized above.
                    await client.Client.SendToAsync(packetData, SocketFlags.None, multicastEndpoint, ct);
                }
                catch (Exception ex) when (ex is SocketException or ObjectDisposedException
                    or OperationCanceledException)
                {
                    // Interface went away mid-send — socket will be rebuilt on NetworkChanged
                }
            }
        }

        /// <summary>
        /// Matches only these literal forms. Uri.Host gives IPv6 literals in brackets, so both
        /// "::1" and "[::1]" are compared.
        /// </summary>
        private static bool IsLocalhost(string host) =>
            host.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
            host == "127.0.0.1" ||
            host == "::1" ||
            host == "[::1]";

        // ── Network change handling ──────────────────────────────────────────────
        private void OnNetworkChanged(object? sender, EventArgs e) =>
            RebuildSockets();

        private void RebuildSockets()
        {
            // Only IPv4 unicast addresses are kept. Loopback interfaces are excluded, so loopback
            // addresses never get a sender.
            var currentIps = NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up
                             && ni.SupportsMulticast
                             && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
                .Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(ua => ua.Address)
                .ToHashSet();

            using (_lock.EnterScope())
            {
                var next = new Dictionary<IPAddress, UdpClient>();

                // Keep sockets for IPs that are still up
                foreach (var ip in currentIps)
                {
                    // Removing from the old dictionary means that after this loop _sockets holds
                    // exactly the addresses that disappeared.
                    if (_sockets.Remove(ip, out var existing))
                        next[ip] = existing;
                    else
                    {
                        // An address whose socket fails to set up is left out this time and
                        // retried on the next rebuild.
                        try { next[ip] = CreateMulticastSender(ip); }
                        catch { /* skip interfaces that reject binding */ }
                    }
                }

                // Dispose sockets for IPs that are gone
                foreach (var gone in _sockets.Values)
                    gone.Dispose();

                _sockets = next;
            }
        }

        private static UdpClient CreateMulticastSender(IPAddress localAddress)
        {
            // Port 0 lets the operating system pick an ephemeral port. Binding to the local
            // address fixes the beacon's source address.
            var client = new UdpClient(new IPEndPoint(localAddress, 0));
            try
            {
                client.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, _multicastTtl);
                client.JoinMulticastGroup(_multicastGroup, localAddress);
                return client;
            }
            catch
            {
                // Disposing before rethrowing avoids leaking the socket when the TTL or group join
                // fails. RebuildSockets catches the rethrown exception.
                client.Dispose();
                throw;
            }
        }
    }

    /// <summary>
    /// Defines the lowercase JSON wire format that both sender and parser use. The strings are
    /// nullable because received packets may omit fields, which ParseBeacon checks.
    /// </summary>
    internal readonly record struct BeaconPacket(
        [property: System.Text.Json.Serialization.JsonPropertyName("name")] string? Name,
        [property: System.Text.Json.Serialization.JsonPropertyName("uri")] string? Uri,
        [property: System.Text.Json.Serialization.JsonPropertyName("timestamp")] long Timestamp);

    [System.Text.Json.Serialization.JsonSerializable(typeof(BeaconPacket))]
    internal partial class BeaconJsonContext : System.Text.Json.Serialization.JsonSerializerContext;
}
