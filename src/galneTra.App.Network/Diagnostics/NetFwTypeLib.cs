/*
 * COM interop declarations for the Windows Firewall API (HNetCfg.FwPolicy2, HNetCfg.FwRule), limited
 * to the members NetworkDiagnosticsService uses. Calls go through IDispatch by the API's dispatch ids;
 * there is no behaviour here, and on a host without the API the ProgIDs do not resolve.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib;

public enum NET_FW_RULE_DIRECTION_
{
    NET_FW_RULE_DIR_IN = 1,
    NET_FW_RULE_DIR_OUT = 2,
}

public enum NET_FW_ACTION_
{
    NET_FW_ACTION_BLOCK = 0,
    NET_FW_ACTION_ALLOW = 1,
}

[ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface INetFwPolicy2
{
    [DispId(7)] INetFwRules Rules { get; }
}

[ComImport, Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface INetFwRules : IEnumerable
{
    [DispId(2)] void Add(INetFwRule rule);

    [DispId(-4)] new IEnumerator GetEnumerator();
}

[ComImport, Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface INetFwRule
{
    [DispId(1)] string Name { get; set; }
    [DispId(2)] string Description { get; set; }
    [DispId(5)] int Protocol { get; set; }
    [DispId(6)] string LocalPorts { get; set; }
    [DispId(7)] string RemotePorts { get; set; }
    [DispId(9)] string RemoteAddresses { get; set; }
    [DispId(11)] NET_FW_RULE_DIRECTION_ Direction { get; set; }
    [DispId(13)] string InterfaceTypes { get; set; }
    [DispId(14)] bool Enabled { get; set; }
    [DispId(18)] NET_FW_ACTION_ Action { get; set; }
}
