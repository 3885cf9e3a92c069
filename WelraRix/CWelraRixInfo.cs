using Windows.Networking.Connectivity;
using Windows.Devices.WiFi;
using System.Collections.Generic;
using System.Linq;

namespace WelraRix
{
    public class CWelraRixInfo
    {
        #region Members

        public enum WlanInterfaceState
        {
            /// <summary>
            /// The interface is not ready to operate.
            /// </summary>
            NotReady = 0,

            /// <summary>
            /// The interface is connected to a network.
            /// </summary>
            Connected = 1,

            /// <summary>
            /// The interface is the first node in an ad hoc network. No peer has connected. 
            /// </summary>
            AdHocNetworkFormed = 2,

            /// <summary>
            /// The interface is disconnecting from the current network.
            /// </summary>
            Disconnecting = 3,

            /// <summary>
            /// The interface is not connected to any network.
            /// </summary>
            Disconnected = 4,

            /// <summary>
            /// The interface is attempting to associate with a network.
            /// </summary>
            Associating = 5,

            /// <summary>
            /// Auto configuration is discovering the settings for the network.
            /// </summary>
            Discovering = 6,

            /// <summary>
            /// The interface is in the process of authenticating.
            /// </summary>
            Authenticating = 7,
            /// <summary>
            /// Starting state (see WiFiConnectionState) until a real interface state is read.
            /// </summary>
            unKnown = 8
        };

        public enum _DOT11_PHY_TYPE
        {
            dot11_phy_type_unknown = 0,
            /// <summary>
            /// Shares the value 0 with dot11_phy_type_unknown, so turning 0 back into a name can
            /// give either name; compare by value, not by name.
            /// </summary>
            dot11_phy_type_any = 0,
            dot11_phy_type_fhss = 1,
            dot11_phy_type_dsss = 2,
            dot11_phy_type_irbaseband = 3,
            dot11_phy_type_ofdm = 4,
            dot11_phy_type_hrdsss = 5,
            dot11_phy_type_erp = 6,
            dot11_phy_type_ht = 7,
            dot11_phy_type_vht = 8,
        };

        public string Bssid = "00:00:00:00:00:00";
        public double rssi = -99;
        /// <summary>
        /// Wlan physical Type
        /// </summary>
        public _DOT11_PHY_TYPE phykind;
        public byte signalbars;

        /// <summary>
        /// "NOT-CONNECTED" fills channel and ssid until a connection supplies real values.
        /// </summary>
        public string channel = "NOT-CONNECTED";
        public string ssid = "NOT-CONNECTED";
        public bool IsDock = false;
        public bool IsWiFiDirect;
        public string Dock_IPv4 = "0.0.0.0";
        public WlanInterfaceState WiFiConnectionState = WlanInterfaceState.unKnown;

        public int Idx_P2P_DiscoveredDevices; // Wi-Fi Direct
        public int Idx_AvailableNetworks; // Access Point

        public long speed = 0;
        public DiscoveredDevice p2pDevice = null; // Wi-Fi Direct

        #endregion

        #region Functions
        // Reference from (https://www.arubanetworks.com/techdocs/ArubaOS_42org/Extended_Services_Guide/802_11n_frames_and_channel_definitions.htm)
        public static readonly Dictionary<string, string> WiFiChannelSet = new Dictionary<string, string>{
            { "36","5180"}, { "40","5200"}, { "44","5220"}, { "48","5240"}, { "149","5745"},{ "153","5765"},{ "157","5785"},{ "161","5805"},
            {"52","5260"}, { "56","5280"},{ "60","5300"},{ "64","5320"},{ "100","5500"},{ "104","5520"},{ "108","5540"},{ "112","5560" }, { "116","5580"},
            {"120","5600"}, { "124","5620"},{ "128","5640"},{ "132","5660"},{ "136","5680"},{ "140","5700"}, { "144","5720"}
        };        

        /// <summary>
        /// Maps a 5 GHz centre frequency in MHz, given as text, to its channel number, e.g. "5180"
        /// gives "36" and "5745" gives "149". The match is an exact string compare, so "5180.0" or
        /// " 5180" are not found.
        /// </summary>
        public static string GetChByFreq(string In_chFreq)
        {
            // First() throws when nothing matches, so unknown frequencies return the fixed text
            // instead.
            if(false == WiFiChannelSet.ContainsValue(In_chFreq))
            {
                return "Channel not found";
            }
            return WiFiChannelSet.First(x => x.Value.Equals(In_chFreq)).Key;            
        }

        /// <summary>
        /// Comparison for List.Sort that puts the stronger signal first, e.g. -40 before -70; equal
        /// RSSI keeps no set order.
        /// </summary>
        public static int CompareByRSSI(CWelraRixInfo x, CWelraRixInfo y)
        {
            if (x.rssi == y.rssi)
            {
                return 0;
            }
            else if (x.rssi > y.rssi) // 높은쪽이 먼저 오게 한다
                return -1;
            else
                return 1;
        }

        #endregion
    }
}
