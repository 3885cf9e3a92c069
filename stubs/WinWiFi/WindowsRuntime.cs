// Stand-in for the Windows Runtime APIs Windows.Foundation, Windows.Security.Credentials, Windows.Networking,
// Windows.Networking.Connectivity, Windows.Devices.Enumeration, Windows.Devices.WiFi and Windows.Devices.WiFiDirect
// (called members only; async operations are Tasks). Adapters, networks and Wi-Fi Direct devices come from the
// radio-environment file, read again at each scan, enumeration, connect and link-state query (see Radio.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WinWiFi;
using Windows.Devices.Enumeration;
using Windows.Devices.WiFi;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Security.Credentials;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>
    /// Disposing does nothing here, whereas in the Windows Runtime disposing a deferral completes
    /// it; PairAsync below never waits for a deferral, so a handler that takes one must still
    /// accept before it returns.
    /// </summary>
    public sealed class Deferral : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace Windows.Security.Credentials
{
    public sealed class PasswordCredential
    {
        public string Password { get; set; }
    }
}

namespace Windows.Networking
{
    public sealed class HostName
    {
        public HostName(string hostName)
        {
            DisplayName = hostName;
        }
        public string DisplayName { get; }
        public IPInformation IPInformation { get; internal set; }
    }

    public sealed class EndpointPair
    {
        public HostName LocalHostName { get; set; }
        public HostName RemoteHostName { get; set; }
    }
}

namespace Windows.Networking.Connectivity
{
    public sealed class IPInformation
    {
        public NetworkAdapter NetworkAdapter { get; internal set; }
    }

    public sealed class ConnectionProfile
    {
        public string ProfileName { get; internal set; }
    }

    public sealed class NetworkAdapter
    {
        public Guid NetworkAdapterId { get; internal set; }
        public ulong InboundMaxBitsPerSecond { get; internal set; }
        public ulong OutboundMaxBitsPerSecond { get; internal set; }

        /// <summary>
        /// The profile of the network this adapter has joined (named after its SSID), or null.
        /// </summary>
        public Task<ConnectionProfile> GetConnectedProfileAsync()
        {
            RadioRecord net = Radio.Joined(NetworkAdapterId);
            return Task.FromResult(net == null ? null : new ConnectionProfile { ProfileName = net.Name });
        }
    }
}

namespace Windows.Devices.WiFi
{
    public enum WiFiAccessStatus { Unspecified = 0, Allowed = 1, DeniedByUser = 2, DeniedBySystem = 3 }
    public enum WiFiPhyKind { Unknown = 0, Fhss = 1, Dsss = 2, IRBaseband = 3, Ofdm = 4, Hrdsss = 5, Erp = 6, HT = 7, Vht = 8, Dmg = 9, HE = 10 }
    public enum WiFiReconnectionKind { Automatic = 0, Manual = 1 }
    public enum WiFiConnectionStatus { UnspecifiedFailure = 0, Success = 1, AccessRevoked = 2, InvalidCredential = 3, NetworkNotAvailable = 4, Timeout = 5, UnsupportedAuthenticationProtocol = 6 }

    public sealed class WiFiConnectionResult
    {
        public WiFiConnectionStatus ConnectionStatus { get; internal set; }
    }

    public sealed class WiFiAvailableNetwork
    {
        internal readonly RadioRecord Record;

        internal WiFiAvailableNetwork(RadioRecord rec)
        {
            Record = rec;
            WiFiPhyKind phy;
            Enum.TryParse(rec["phy"], true, out phy);
            PhyKind = phy;
        }
        public string Ssid { get { return Record.Name; } }
        public string Bssid { get { return Record.Mac; } }
        public int ChannelCenterFrequencyInKilohertz { get { return (int)Record.Num("khz"); } }
        public double NetworkRssiInDecibelMilliwatts { get { return Record.Num("rssi"); } }
        public byte SignalBars { get { return (byte)Record.Num("bars"); } }
        public bool IsWiFiDirect { get { return Record["direct"] == "1"; } }
        public WiFiPhyKind PhyKind { get; }
    }

    public sealed class WiFiNetworkReport
    {
        internal WiFiNetworkReport()
        {
            AvailableNetworks = Radio.Records("network").Select(r => new WiFiAvailableNetwork(r)).ToList();
        }
        public IReadOnlyList<WiFiAvailableNetwork> AvailableNetworks { get; }
    }

    public sealed class WiFiAdapter
    {
        private WiFiAdapter(Guid id)
        {
            NetworkAdapter = new NetworkAdapter { NetworkAdapterId = id };
            NetworkReport = new WiFiNetworkReport();
        }

        public NetworkAdapter NetworkAdapter { get; }
        /// <summary>
        /// The networks seen by the last scan (the first report is taken when the adapter is opened).
        /// </summary>
        public WiFiNetworkReport NetworkReport { get; private set; }

        public static string GetDeviceSelector()
        {
            return DeviceInformation.AdapterSelector;
        }

        /// <summary>
        /// Always grants access here; the Windows Runtime can answer DeniedByUser or DeniedBySystem
        /// when Wi-Fi access is not allowed.
        /// </summary>
        public static Task<WiFiAccessStatus> RequestAccessAsync()
        {
            return Task.FromResult(WiFiAccessStatus.Allowed);
        }

        public static Task<WiFiAdapter> FromIdAsync(string deviceId)
        {
            if (!Radio.Records("adapter").Any(r => r["id"] == deviceId))
                throw new ArgumentException("No Wi-Fi adapter " + deviceId);
            return Task.FromResult(new WiFiAdapter(Guid.Parse(deviceId)));
        }

        public Task ScanAsync()
        {
            return Task.Run(() => { NetworkReport = new WiFiNetworkReport(); });
        }

        /// <summary>
        /// Joins the network when it is still in the air and the password matches its own.
        /// </summary>
        public Task<WiFiConnectionResult> ConnectAsync(WiFiAvailableNetwork availableNetwork, WiFiReconnectionKind reconnectionKind, PasswordCredential passwordCredential)
        {
            // The reconnection kind is ignored here; in the Windows Runtime, Automatic lets
            // Windows rejoin the network by itself later.
            return Task.Run(() =>
            {
                RadioRecord net = Radio.Find("network", availableNetwork.Record);
                WiFiConnectionStatus status = WiFiConnectionStatus.Success;
                if (net == null)
                    status = WiFiConnectionStatus.NetworkNotAvailable;
                else if (net["password"] != (passwordCredential?.Password ?? ""))
                    status = WiFiConnectionStatus.InvalidCredential;
                else
                    Radio.Join(NetworkAdapter.NetworkAdapterId, net);
                return new WiFiConnectionResult { ConnectionStatus = status };
            });
        }

        public void Disconnect()
        {
            Radio.Leave(NetworkAdapter.NetworkAdapterId);
        }
    }
}

namespace Windows.Devices.Enumeration
{
    using Windows.Foundation;

    [Flags]
    public enum DevicePairingKinds : uint { None = 0, ConfirmOnly = 1, DisplayPin = 2, ProvidePin = 4, ConfirmPinMatch = 8 }
    public enum DevicePairingProtectionLevel { Default = 0, None = 1, Encryption = 2, EncryptionAndAuthentication = 3 }
    public enum DevicePairingResultStatus { Paired = 0, AlreadyPaired = 3, Failed = 19 }
    public enum DeviceUnpairingResultStatus { Unpaired = 0, AlreadyUnpaired = 1, Failed = 4 }
    public enum DeviceWatcherStatus { Created = 0, Started = 1, EnumerationCompleted = 2, Stopping = 3, Stopped = 4, Aborted = 5 }

    public interface IDevicePairingSettings
    {
    }

    public sealed class DevicePairingResult
    {
        public DevicePairingResultStatus Status { get; internal set; }
    }

    public sealed class DeviceUnpairingResult
    {
        public DeviceUnpairingResultStatus Status { get; internal set; }
    }

    public sealed class DeviceInformationUpdate
    {
        public string Id { get; internal set; }
    }

    public sealed class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> list) : base(list)
        {
        }
    }

    public sealed class DeviceInformation
    {
        internal const string AdapterSelector = "System.Devices.InterfaceClassGuid:=\"{WiFiAdapter}\"";
        internal const string WiFiDirectSelector = "System.Devices.Aep.ProtocolId:=\"{WiFiDirect}\"";

        internal DeviceInformation(string id, string name)
        {
            Id = id;
            Name = name;
            Pairing = new DeviceInformationPairing(id);
        }

        public string Id { get; }
        public string Name { get; }
        public DeviceInformationPairing Pairing { get; }

        /// <summary>
        /// Empty here, unlike the Windows Runtime, which copies the update's changed properties
        /// into this object.
        /// </summary>
        public void Update(DeviceInformationUpdate updateInfo)
        {
        }

        public static Task<DeviceInformationCollection> FindAllAsync(string aqsFilter)
        {
            return Task.FromResult(new DeviceInformationCollection(Find(aqsFilter)));
        }

        /// <summary>
        /// The extra property names are ignored here, while the Windows Runtime fetches them for
        /// each device it finds.
        /// </summary>
        public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties)
        {
            return new DeviceWatcher(aqsFilter);
        }

        /// <summary>
        /// Only the two exact selector strings above match here, while the Windows Runtime parses
        /// any AQS filter, so any other filter, even an equivalent one, finds nothing in this stub.
        /// </summary>
        internal static List<DeviceInformation> Find(string aqsFilter)
        {
            if (aqsFilter == AdapterSelector)
                return Radio.Records("adapter").Select(r => new DeviceInformation(r["id"], r.Name)).ToList();
            if (aqsFilter == WiFiDirectSelector)
                return Radio.Records("device").Select(r => new DeviceInformation(r.DeviceId, r.Name)).ToList();
            return new List<DeviceInformation>();
        }
    }

    public sealed class DeviceInformationPairing
    {
        private readonly string id;

        internal DeviceInformationPairing(string deviceId)
        {
            id = deviceId;
            Custom = new DeviceInformationCustomPairing(deviceId);
        }

        public bool IsPaired { get { return Radio.IsPaired(id); } }
        public DeviceInformationCustomPairing Custom { get; }

        public Task<DeviceUnpairingResult> UnpairAsync()
        {
            bool changed = Radio.SetPaired(id, false);
            return Task.FromResult(new DeviceUnpairingResult { Status = changed ? DeviceUnpairingResultStatus.Unpaired : DeviceUnpairingResultStatus.AlreadyUnpaired });
        }
    }

    public sealed class DevicePairingRequestedEventArgs
    {
        internal string AcceptedPin;

        internal DevicePairingRequestedEventArgs(DevicePairingKinds kind)
        {
            PairingKind = kind;
        }

        public DevicePairingKinds PairingKind { get; }
        /// <summary>
        /// Always empty here; the Windows Runtime supplies the PIN to show or confirm for
        /// DisplayPin and ConfirmPinMatch requests.
        /// </summary>
        public string Pin { get { return ""; } }

        public void Accept()
        {
            AcceptedPin = "";
        }

        public void Accept(string pin)
        {
            AcceptedPin = pin ?? "";
        }

        public Deferral GetDeferral()
        {
            return new Deferral();
        }
    }

    public sealed class DeviceInformationCustomPairing
    {
        private readonly string id;

        internal DeviceInformationCustomPairing(string deviceId)
        {
            id = deviceId;
        }

        public event TypedEventHandler<DeviceInformationCustomPairing, DevicePairingRequestedEventArgs> PairingRequested;

        /// <summary>
        /// Asks the handler for the PIN and pairs when it matches the device's own; a device no
        /// longer in the air, no handler, no PIN or a wrong one fails.
        /// </summary>
        public Task<DevicePairingResult> PairAsync(DevicePairingKinds pairingKindsSupported, DevicePairingProtectionLevel minProtectionLevel, IDevicePairingSettings devicePairingSettings)
        {
            // The minimum protection level and the pairing settings, such as group owner intent,
            // are ignored here; the Windows Runtime applies them to the pairing.
            return Task.Run(() =>
            {
                if (Radio.IsPaired(id))
                    return new DevicePairingResult { Status = DevicePairingResultStatus.AlreadyPaired };
                var args = new DevicePairingRequestedEventArgs(pairingKindsSupported);
                PairingRequested?.Invoke(this, args);
                RadioRecord device = Radio.Records("device").FirstOrDefault(r => r.DeviceId == id);
                bool ok = device != null && args.AcceptedPin != null && args.AcceptedPin == device["pin"];
                if (ok)
                    Radio.SetPaired(id, true);
                Console.WriteLine("[INFO] WinWiFi: pairing " + id + (ok ? " done" : " failed"));
                return new DevicePairingResult { Status = ok ? DevicePairingResultStatus.Paired : DevicePairingResultStatus.Failed };
            });
        }
    }

    /// <summary>
    /// Start reads the file and raises Added for each match, then EnumerationCompleted, on a
    /// background thread; Stop ends the raising at once, also from inside an Added handler.
    /// </summary>
    public sealed class DeviceWatcher
    {
        private readonly string filter;
        private volatile object run;

        internal DeviceWatcher(string aqsFilter)
        {
            filter = aqsFilter;
        }

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;
        // A watcher here lives for one pass over the file, so devices are never removed or updated during it.
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed { add { } remove { } }
        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Updated { add { } remove { } }
        public event TypedEventHandler<DeviceWatcher, object> EnumerationCompleted;
        public event TypedEventHandler<DeviceWatcher, object> Stopped;

        public DeviceWatcherStatus Status { get; private set; } = DeviceWatcherStatus.Created;

        public void Start()
        {
            object token = new object();
            run = token;
            Status = DeviceWatcherStatus.Started;
            List<DeviceInformation> found = DeviceInformation.Find(filter);
            var thread = new Thread(() =>
            {
                foreach (DeviceInformation info in found)
                {
                    if (run != token)
                        return;
                    Added?.Invoke(this, info);
                }
                if (run != token)
                    return;
                Status = DeviceWatcherStatus.EnumerationCompleted;
                EnumerationCompleted?.Invoke(this, null);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Goes straight to Stopped here and raises Stopped on the caller's thread, while the
        /// Windows Runtime passes through Stopping and raises Stopped later.
        /// </summary>
        public void Stop()
        {
            if (run == null)
                return;
            run = null;
            Status = DeviceWatcherStatus.Stopped;
            Stopped?.Invoke(this, null);
        }
    }
}

namespace Windows.Devices.WiFiDirect
{
    using Windows.Foundation;

    public enum WiFiDirectDeviceSelectorType { DeviceInterface = 0, AssociationEndpoint = 1 }
    public enum WiFiDirectConfigurationMethod { ProvidePin = 0, DisplayPin = 1, PushButton = 2 }
    public enum WiFiDirectPairingProcedure { GroupOwnerNegotiation = 0, Invitation = 1 }
    public enum WiFiDirectConnectionStatus { Disconnected = 0, Connected = 1 }

    public sealed class WiFiDirectConnectionParameters : IDevicePairingSettings
    {
        public short GroupOwnerIntent { get; set; }
        public WiFiDirectPairingProcedure PreferredPairingProcedure { get; set; }
    }

    /// <summary>
    /// A connection to a paired device; it lasts until Dispose or until the device's record leaves
    /// the file (checked on each status query and every 500 ms), which raises ConnectionStatusChanged.
    /// Its endpoint pair carries the file's dock address; with none the dock gave no address and the
    /// list is empty. Once disposed, its status can no longer be read.
    /// </summary>
    public sealed class WiFiDirectDevice : IDisposable
    {
        private RadioRecord link;
        private bool disposed;
        private readonly Timer watch;
        private readonly List<EndpointPair> pairs;

        private WiFiDirectDevice(RadioRecord device)
        {
            link = device;
            ulong bits = (ulong)device.Num("mbps") * 1000000UL;
            var local = new HostName("127.0.0.1")
            {
                IPInformation = new IPInformation { NetworkAdapter = new NetworkAdapter { InboundMaxBitsPerSecond = bits, OutboundMaxBitsPerSecond = bits } }
            };
            string dockIp = Radio.Value("dockip", "");
            pairs = dockIp == "" ? new List<EndpointPair>() : new List<EndpointPair> { new EndpointPair { LocalHostName = local, RemoteHostName = new HostName(dockIp) } };
            watch = new Timer(_ => CheckLink(), null, 500, 500);
        }

        public event TypedEventHandler<WiFiDirectDevice, object> ConnectionStatusChanged;

        public WiFiDirectConnectionStatus ConnectionStatus
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("WiFiDirectDevice", "The object has been closed.");
                CheckLink();
                return link != null ? WiFiDirectConnectionStatus.Connected : WiFiDirectConnectionStatus.Disconnected;
            }
        }

        /// <summary>
        /// The selector type is ignored here; the Windows Runtime returns different selectors for
        /// device interfaces and association endpoints.
        /// </summary>
        public static string GetDeviceSelector(WiFiDirectDeviceSelectorType type)
        {
            return DeviceInformation.WiFiDirectSelector;
        }

        public static Task<WiFiDirectDevice> FromIdAsync(string deviceId)
        {
            return Task.Run(() =>
            {
                RadioRecord device = Radio.Records("device").FirstOrDefault(r => string.Equals(r.DeviceId, deviceId, StringComparison.OrdinalIgnoreCase));
                if (device == null || !Radio.IsPaired(deviceId))
                    throw new InvalidOperationException("Element not found: Wi-Fi Direct device " + deviceId + " is not paired or not in range");
                Console.WriteLine("[INFO] WinWiFi: Wi-Fi Direct connected to " + device.Name);
                return new WiFiDirectDevice(device);
            });
        }

        public IReadOnlyList<EndpointPair> GetConnectionEndpointPairs()
        {
            return pairs;
        }

        public void Dispose()
        {
            disposed = true;
            link = null;
            watch.Dispose();
        }

        private void CheckLink()
        {
            RadioRecord cur = link;
            if (cur == null || Radio.Find("device", cur) != null)
                return;
            if (Interlocked.CompareExchange(ref link, null, cur) != cur)
                return;
            watch.Dispose();
            Console.WriteLine("[INFO] WinWiFi: Wi-Fi Direct device " + cur.Name + " left the radio environment");
            ConnectionStatusChanged?.Invoke(this, null);
        }
    }
}
