// Stand-in for the Open.NAT package: finds the router over UPnP or NAT-PMP and maps ports on it, handing the work on to Mono.Nat.
using MonoNat = Mono.Nat;

namespace Open.Nat;

[Flags]
public enum PortMapper { Pmp = 1, Upnp = 2 }

public enum Protocol { Tcp, Udp }

public class Mapping(Protocol protocol, int privatePort, int publicPort, int lifetime, string description)
{
    public Protocol Protocol { get; } = protocol;
    public int PrivatePort { get; } = privatePort;
    public int PublicPort { get; } = publicPort;
    public int Lifetime { get; } = lifetime;
    public string Description { get; } = description;

    internal MonoNat.Mapping ToMono() => new(Protocol == Protocol.Tcp ? MonoNat.Protocol.Tcp : MonoNat.Protocol.Udp, PrivatePort, PublicPort, Lifetime, Description);

    internal static Mapping FromMono(MonoNat.Mapping m) =>
        new(m.Protocol == MonoNat.Protocol.Tcp ? Protocol.Tcp : Protocol.Udp, m.PrivatePort, m.PublicPort, m.Lifetime, m.Description);
}

public class NatDevice
{
    readonly MonoNat.INatDevice _device;
    internal NatDevice(MonoNat.INatDevice device) => _device = device;

    public Task CreatePortMapAsync(Mapping mapping) => _device.CreatePortMapAsync(mapping.ToMono());

    public Task DeletePortMapAsync(Mapping mapping) => _device.DeletePortMapAsync(mapping.ToMono());

    public async Task<IEnumerable<Mapping>> GetAllMappingsAsync() => (await _device.GetAllMappingsAsync()).Select(Mapping.FromMono).ToList();
}

public class NatDiscoverer
{
    // Mono.Nat searches through one static utility, so one discovery runs at a time.
    static readonly SemaphoreSlim Gate = new(1, 1);

    /// <summary>Searches the network with the given protocols until a device answers or the token is cancelled.</summary>
    public async Task<NatDevice> DiscoverDeviceAsync(PortMapper portMapper, CancellationTokenSource cancellationTokenSource)
    {
        var token = cancellationTokenSource.Token;
        var protocols = new List<MonoNat.NatProtocol>();
        if (portMapper.HasFlag(PortMapper.Upnp)) protocols.Add(MonoNat.NatProtocol.Upnp);
        if (portMapper.HasFlag(PortMapper.Pmp)) protocols.Add(MonoNat.NatProtocol.Pmp);

        try { await Gate.WaitAsync(token); }
        catch (OperationCanceledException) { throw NotFound(); }
        var found = new TaskCompletionSource<MonoNat.INatDevice>(TaskCreationOptions.RunContinuationsAsynchronously);
        EventHandler<MonoNat.DeviceEventArgs> onFound = (_, e) => found.TrySetResult(e.Device);
        MonoNat.NatUtility.DeviceFound += onFound;
        try
        {
            MonoNat.NatUtility.StartDiscovery(protocols.ToArray());
            using (token.Register(() => found.TrySetCanceled(token)))
            {
                try { return new NatDevice(await found.Task); }
                catch (OperationCanceledException) { throw NotFound(); }
            }
        }
        finally
        {
            MonoNat.NatUtility.DeviceFound -= onFound;
            MonoNat.NatUtility.StopDiscovery();
            Gate.Release();
        }
    }

    static Exception NotFound() => new InvalidOperationException("No NAT device was found before the discovery timed out.");
}
