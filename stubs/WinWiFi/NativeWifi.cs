// Stand-in for the Managed Wifi API (namespace NativeWifi: WlanClient, WlanClient.WlanInterface and the Wlan types),
// called members only. Interfaces are the adapters of the radio-environment file; link state, RSSI, channel and the
// BSS list are read from that file on every query (see Radio.cs), and a link is the one the WinRT adapter joined,
// else the network marked joined=1.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using WinWiFi;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState
        {
            NotReady = 0,
            Connected = 1,
            AdHocNetworkFormed = 2,
            Disconnecting = 3,
            Disconnected = 4,
            Associating = 5,
            Discovering = 6,
            Authenticating = 7
        }

        public enum Dot11PhyType : uint
        {
            Unknown = 0,
            Any = Unknown,
            FHSS = 1,
            DSSS = 2,
            IrBaseband = 3,
            OFDM = 4,
            HRDSSS = 5,
            ERP = 6,
            HT = 7,
            VHT = 8,
            DMG = 9,
            HE = 10,
            IHV_Start = 0x80000000,
            IHV_End = 0xffffffff
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public byte[] dot11Bssid;
            public int rssi;
            public uint chCenterFrequency;
        }

        public struct WlanAssociationAttributes
        {
            public Dot11Ssid dot11Ssid;
            internal byte[] _dot11Bssid;
            public Dot11PhyType dot11PhyType;
            public uint wlanSignalQuality;
            public uint rxRate;
            public uint txRate;

            public PhysicalAddress Dot11Bssid
            {
                get { return new PhysicalAddress(_dot11Bssid ?? new byte[6]); }
            }
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public string profileName;
            public WlanAssociationAttributes wlanAssociationAttributes;
        }

        internal static Dot11Ssid SsidOf(string name)
        {
            byte[] bytes = new byte[32];
            int len = Encoding.ASCII.GetBytes(name, 0, Math.Min(name.Length, 32), bytes, 0);
            return new Dot11Ssid { SSIDLength = (uint)len, SSID = bytes };
        }
    }

    public class WlanClient
    {
        /// <summary>
        /// Enumerated afresh on each read, like WlanEnumInterfaces.
        /// </summary>
        public WlanInterface[] Interfaces
        {
            get { return Radio.Records("adapter").Select(r => new WlanInterface(r)).ToArray(); }
        }

        public class WlanInterface
        {
            internal WlanInterface(RadioRecord adapter)
            {
                Guid id;
                Guid.TryParse(adapter["id"], out id);
                InterfaceGuid = id;
            }

            public Guid InterfaceGuid { get; }

            public Wlan.WlanInterfaceState InterfaceState
            {
                get { return Radio.Joined(InterfaceGuid) != null ? Wlan.WlanInterfaceState.Connected : Wlan.WlanInterfaceState.Disconnected; }
            }

            /// <summary>
            /// Attributes of the joined network (rates in kbps); all defaults when not connected.
            /// </summary>
            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    RadioRecord net = Radio.Joined(InterfaceGuid);
                    if (net == null)
                        return new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Disconnected, profileName = "" };
                    Windows.Devices.WiFi.WiFiPhyKind phy;
                    Enum.TryParse(net["phy"], true, out phy);
                    uint kbps = (uint)(net.Num("mbps") * 1000);
                    return new Wlan.WlanConnectionAttributes
                    {
                        isState = Wlan.WlanInterfaceState.Connected,
                        profileName = net.Name,
                        wlanAssociationAttributes = new Wlan.WlanAssociationAttributes
                        {
                            dot11Ssid = Wlan.SsidOf(net.Name),
                            _dot11Bssid = net.MacBytes(),
                            dot11PhyType = (Wlan.Dot11PhyType)phy,
                            // Windows maps -100 dBm .. -50 dBm onto quality 0 .. 100.
                            wlanSignalQuality = (uint)Math.Max(0, Math.Min(100, 2 * (net.Num("rssi") + 100))),
                            rxRate = kbps,
                            txRate = kbps
                        }
                    };
                }
            }

            /// <summary>
            /// The joined network's signal in dBm (negative), 0 when not connected.
            /// </summary>
            public int RSSI
            {
                get { RadioRecord net = Radio.Joined(InterfaceGuid); return net == null ? 0 : (int)net.Num("rssi"); }
            }

            public int Channel
            {
                get { RadioRecord net = Radio.Joined(InterfaceGuid); return net == null ? 0 : Radio.ChannelOf(net.Num("khz")); }
            }

            /// <summary>
            /// The .NET interface with this GUID, or null when the host has none (as under Mono).
            /// </summary>
            public NetworkInterface NetworkInterface
            {
                get
                {
                    return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Id.Trim('{', '}').ToLower() == InterfaceGuid.ToString());
                }
            }

            public Wlan.WlanBssEntry[] GetNetworkBssList()
            {
                return Radio.Records("network").Select(r => new Wlan.WlanBssEntry
                {
                    dot11Ssid = Wlan.SsidOf(r.Name),
                    dot11Bssid = r.MacBytes(),
                    rssi = (int)r.Num("rssi"),
                    chCenterFrequency = (uint)r.Num("khz")
                }).ToArray();
            }
        }
    }
}
