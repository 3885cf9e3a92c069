/*
 * Wraps two Windows Wi-Fi APIs for the same hardware: the native WLAN client (WlanClient, indexed
 * by interface) and WinRT WiFiAdapter objects, which are matched to each other and to .NET
 * NetworkInterface entries through the adapter GUID. Construction starts an asynchronous
 * enumeration that fills mMLWiFiAdapterList and mWiFiNicList and later sets isGetWiFiAdList. Scans
 * keep only 5 GHz-or-higher networks in mScanResult. Connecting needs calls in order:
 * SetWiFiAdapter, then GetTargetNetowrkBySSID, then WiFiConnectToDock. Several methods overwrite
 * the shared bssList field, and simple bool flags guard scans and connects against re-entry.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Net.NetworkInformation;
using NativeWifi;

using System.Linq;
using Windows.Devices.WiFi;
using Windows.Devices.Enumeration;
using Windows.Security.Credentials;
using Windows.Networking.Connectivity;
using System.Threading.Tasks;

namespace WelraRix
{
    public class CWiFiInfo
    {
        WlanClient wlanClient;
        /// <summary>
        /// Shared scratch BSS list, replaced by ScanForRssi, GetWiFiRSSI and GetWiFiList; its
        /// contents reflect whichever of them ran last.
        /// </summary>
        Wlan.WlanBssEntry[] bssList;
        public WiFiAdapter wifiadapter;
        /// <summary>
        /// Null until EnumerateWiFiAdapter succeeds; GetWiFiNicCount checks isGetWiFiAdList before
        /// reading it.
        /// </summary>
        private DeviceInformationCollection WiFiAdapterCollection;
        /// <summary>
        /// One entry per WinRT adapter whose GUID matched a .NET interface, holding that
        /// interface's index and the WlanClient index; In_NICIdx parameters index into this list.
        /// </summary>
        public List<CMLNicInfo> mWiFiNicList = new List<CMLNicInfo>();
        /// <summary>
        /// Filled in the same order as WiFiAdapterCollection, so index i here and there refer to
        /// the same adapter.
        /// </summary>
        private List<WiFiAdapter> mMLWiFiAdapterList = new List<WiFiAdapter>();
        public bool isGetWiFiAd ;
        public bool isGetWiFiAdList;
        public bool isNicConnecting;
        public bool isConnected;
        public bool isScanning;

        /// <summary>
        /// Snapshot taken once during construction; the interface index stored in each CMLNicInfo
        /// refers to this array.
        /// </summary>
        private NetworkInterface[] interfaces;
        /// <summary>
        /// Set by GetTargetNetowrkBySSID and consumed by WiFiConnectToDock.
        /// </summary>
        private WiFiAvailableNetwork mTargetNetwork;
        /// <summary>
        /// Cleared and rebuilt on every GetWiFiAvailableNetwork call; GetRFLinkStatusBySSID reads
        /// the last result.
        /// </summary>
        public List<CWelraRixInfo> mScanResult = new List<CWelraRixInfo>();

        public CWiFiInfo()
        {

            wlanClient = new WlanClient();

              // This async void call runs only until its first await, so the constructor returns
              // before the adapter lists are filled; callers should wait for isGetWiFiAdList
              // before SetWiFiAdapter.
              GetWiFiInterface();
            
        }

        public int GetWiFiNicCount()
        {
            if (this.isGetWiFiAdList)
            {
                return this.WiFiAdapterCollection.Count;
            }
            else
            {
                return 0;
            }
        }
        public bool SetWiFiAdapter(int In_Idx)
        {
            // The selected adapter's cached network report is parsed immediately, so mScanResult
            // reflects it without a new scan.
            if (In_Idx < this.WiFiAdapterCollection.Count)
            {
                this.wifiadapter = this.mMLWiFiAdapterList[In_Idx];
                GetWiFiAvailableNetwork();
                return true;
            } else
            {
                return false;
            }

        }

        public int GetWiFiAvailableNetwork()
        {

            mScanResult.Clear();

            // Reads the adapter's most recent network report; it does not scan, DoWiFiScan does.
            foreach (var network in this.wifiadapter.NetworkReport.AvailableNetworks)
            {
                // Keeps only networks at or above 5 GHz: 5180000 kHz passes, 2412000 kHz does not.
                if (network.ChannelCenterFrequencyInKilohertz >= 5000000)
                {
                    CWelraRixInfo elem = new CWelraRixInfo();
                    elem.Bssid = network.Bssid;
                    elem.IsWiFiDirect = network.IsWiFiDirect;
                    elem.rssi = network.NetworkRssiInDecibelMilliwatts;
                    elem.phykind = (CWelraRixInfo._DOT11_PHY_TYPE)network.PhyKind;
                    elem.signalbars = network.SignalBars;
                    elem.ssid = network.Ssid;
                    // Converts kHz to MHz by integer division, e.g. 5180000 becomes "5180", before
                    // the channel lookup.
                    elem.channel = CWelraRixInfo.GetChByFreq((network.ChannelCenterFrequencyInKilohertz / 1000).ToString());

                    this.mScanResult.Add(elem);
                }
            }
            return this.mScanResult.Count;
        }
        private async void GetWiFiInterface()
        {
            System.Console.WriteLine("Get WiFi interface at first");

            this.interfaces = NetworkInterface.GetAllNetworkInterfaces();

            Boolean res = await EnumerateWiFiAdapter();
         
            if (res == true)
            {
                for (int i = 0; i < WiFiAdapterCollection.Count; i++)
                {
                   // Adapters are opened one at a time, keeping mMLWiFiAdapterList in collection
                   // order.
                   WiFiAdapter wa = await WiFiAdapter.FromIdAsync(WiFiAdapterCollection[i].Id);

                   this.mMLWiFiAdapterList.Add(wa);

                   string deviceId = wa.NetworkAdapter.NetworkAdapterId.ToString();
                   for ( int j = 0; j < this.interfaces.Length ;j++)
                   {
                       // .NET interface Ids carry braces and may be upper case, while
                       // Guid.ToString gives lower case without braces, so "{AB12-…}" is trimmed
                       // and lowered to "ab12-…" to compare.
                       if (this.interfaces[j].Id.Trim(new char[] { '{', '}' }).ToLower() == deviceId)
                       {
                           // An adapter with no matching interface adds nothing, so indices here
                           // may not line up with mMLWiFiAdapterList; the WlanClient index is -1
                           // when no WLAN interface matches.
                           this.mWiFiNicList.Add(new CMLNicInfo (this.interfaces[j].Name, deviceId, j, GetWlanClientIFIdxByID(deviceId), this.interfaces[j].Description));
                       }
                   }
                }

                // Set only after every adapter is processed, so a true flag means both lists are
                // complete.
                this.isGetWiFiAdList = true;
            }
            else
            {
                isGetWiFiAdList = false;
            }
        }

        private int GetWlanClientIFIdxByID(string In_string)
        {
            // Matches the same lower-case, brace-free GUID form built in GetWiFiInterface; returns
            // -1 when nothing matches.
            for (int i=0; i < this.wlanClient.Interfaces.Length; i++)
            {
                if (In_string == this.wlanClient.Interfaces[i].InterfaceGuid.ToString())
                {
                    System.Console.WriteLine("wlanClient state : " + this.wlanClient.Interfaces[i].InterfaceState.ToString());
                    return i;
                }
            }
            return -1;
        }

        public int ExistWiFiInterfaces()
        {
            return this.wlanClient.Interfaces.Length;
        }

        public bool IsLinked(int In_idx)
        {
            System.Console.WriteLine("IsLinked : " + wlanClient.Interfaces[In_idx].InterfaceState.ToString());
            // In_idx indexes wlanClient.Interfaces directly, not mWiFiNicList.
            return this.wlanClient.Interfaces[In_idx].InterfaceState == Wlan.WlanInterfaceState.Connected ;
        }

        public CWelraRixInfo GetLinkedNetwork(int In_idx)
        {
            CWelraRixInfo networkInfo = new CWelraRixInfo();

            networkInfo.WiFiConnectionState = (CWelraRixInfo.WlanInterfaceState)this.wlanClient.Interfaces[In_idx].InterfaceState;

            // For any state other than Connected, only the connection state is filled in and the
            // other fields keep their defaults.
            if (Wlan.WlanInterfaceState.Connected != this.wlanClient.Interfaces[In_idx].InterfaceState)
            {
                return networkInfo;
            }

            networkInfo.Bssid = wlanClient.Interfaces[In_idx].CurrentConnection.wlanAssociationAttributes.Dot11Bssid.ToString();
            // Stores the negated value of the interface's RSSI property.
            networkInfo.rssi = 0 - wlanClient.Interfaces[In_idx].RSSI;
            networkInfo.phykind = (CWelraRixInfo._DOT11_PHY_TYPE)wlanClient.Interfaces[In_idx].CurrentConnection.wlanAssociationAttributes.dot11PhyType;
            networkInfo.ssid = wlanClient.Interfaces[In_idx].CurrentConnection.profileName;
            networkInfo.channel = wlanClient.Interfaces[In_idx].Channel.ToString();

            // Association rates are in kbps; dividing by 1000 gives Mbps, e.g. 866700 becomes 866,
            // and speed reports the slower direction.
            Int64 txRate = wlanClient.Interfaces[In_idx].CurrentConnection.wlanAssociationAttributes.txRate / 1000;
            Int64 rxRate = wlanClient.Interfaces[In_idx].CurrentConnection.wlanAssociationAttributes.rxRate / 1000;
            System.Console.WriteLine("GetLinkedNetwork - txRate : " + txRate.ToString() + " rxRate: " + rxRate.ToString());
            networkInfo.speed = Math.Min(txRate, rxRate);

            return networkInfo;
        }
        /// <summary>
        /// Refreshes the shared bssList field with the interface's BSS list. GetRFLinkStatus reads
        /// bssList right after calling this, so the call order matters.
        /// </summary>
        public bool ScanForRssi(int In_NICIdx)
        {
            // Translates the mWiFiNicList index to the WlanClient interface index stored at
            // enumeration.
            WlanClient.WlanInterface wlanClientInf = wlanClient.Interfaces[this.mWiFiNicList[In_NICIdx].wlanClientIFIdx];
            bssList = wlanClientInf.GetNetworkBssList();

            if (1 == bssList.Length)
            {
                GetStringForSSID(bssList[0].dot11Ssid);
            }
            return true;
        }

        public CMLWiFiLinkInfo GetRFLinkStatusBySSID(string In_targetSSID)
        {
            CMLWiFiLinkInfo linkInfo = new CMLWiFiLinkInfo();

            // Speed comes from the first up interface whose description names the Wi-Fi Direct
            // virtual adapter, converted from bits per second to Mbps, e.g. 866700000 becomes 866.
            foreach ( var i in NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up))
            {
                if (i.Description.Contains("Microsoft Wi-Fi Direct Virtual Adapter") && i.OperationalStatus == OperationalStatus.Up)
                {
                    linkInfo.speed = i.Speed / 1000000;
                    break;
                }
            }


            // RSSI is taken from the cached mScanResult of the last scan, not from a fresh query;
            // the first entry with an equal SSID wins.
            foreach ( var i in this.mScanResult )
            {
                if (i.ssid == In_targetSSID)
                {
                    linkInfo.rssi = (int)i.rssi;
                    break;
                }
            }

            return linkInfo;
        }
        public CMLWiFiLinkInfo GetRFLinkStatus(int In_NICIdx, string In_targetSSID)
        {
            CMLWiFiLinkInfo linkInfo = new CMLWiFiLinkInfo();

            WlanClient.WlanInterface wlanClientInf = wlanClient.Interfaces[this.mWiFiNicList[In_NICIdx].wlanClientIFIdx];

            // Anything other than Connected returns the object with default values and skips the
            // BSS lookup.
            if ( Wlan.WlanInterfaceState.Connected != wlanClientInf.InterfaceState)
            {
                return linkInfo;
            }

            linkInfo.speed = wlanClientInf.NetworkInterface.Speed / 1000000;
            linkInfo.channel = wlanClientInf.Channel;
            // Reading the association attributes may throw; the catch leaves phy type and signal
            // quality unset while speed and channel are still returned.
            try
            {
                linkInfo.dot11PhyType = (uint)wlanClientInf.CurrentConnection.wlanAssociationAttributes.dot11PhyType;
                linkInfo.wlanSignalQuality = wlanClientInf.CurrentConnection.wlanAssociationAttributes.wlanSignalQuality;
            }
            catch
            { 
                // ignore this exception
            }
            this.ScanForRssi(In_NICIdx);

            foreach ( Wlan.WlanBssEntry network in bssList)
            {
                string strSsid = GetStringForSSID(network.dot11Ssid);
                // The band test looks only at the first digit of the kHz frequency, so 5180000 and
                // 6415000 pass and 2412000 does not; without a match rssi keeps its default.
                if (network.chCenterFrequency.ToString()[0] >= '5' && strSsid.Equals(In_targetSSID))
                {
                    linkInfo.rssi = network.rssi;
                    break;
                }
            }

            return linkInfo;
        }
        /// <summary>
        /// Searches every wlanClient interface and returns the RSSI of the first 5 GHz BSS with
        /// this SSID, or an empty string when none matches. It overwrites the shared bssList field.
        /// </summary>
        public string GetWiFiRSSI(string targetSSID)
        {
            // Interfaces are searched in WlanClient order and the first match returns.
            foreach (var wlanIface in wlanClient.Interfaces)
            {
                bssList = wlanIface.GetNetworkBssList();

                foreach (var network in bssList)
                {
                    string strSsid = GetStringForSSID(network.dot11Ssid);

                    if (network.chCenterFrequency.ToString()[0] >= '5' && strSsid.Equals(targetSSID))
                    {
                        return network.rssi.ToString();
                    }
                }
            }//end foreach
            return "";
        }

        public static string GetMacFromByte(byte[] macAddr)
        {
            // BitConverter yields "00-1A-2B"; replacing dashes gives "00:1A:2B".
            return BitConverter.ToString(macAddr).Replace("-", ":");
        }

        public static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {

            // Decodes only the first SSIDLength bytes as ASCII; bytes above 127 turn into '?',
            // which then never equals a non-ASCII target SSID.
            return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        public async Task<bool> WiFiConnectToDock(string tarSSID, string tarPassword)
        {

            // Re-entry guard: every return after the flag is set clears it again, including the
            // exception path.
            if (isNicConnecting == true)
            {
                return false ;
            }

            isNicConnecting = true;

            // have to comes up with discover or bssid, if user want to use in-direct connectio.
            if (this.wifiadapter == null || this.mTargetNetwork==null)
            {
                System.Console.WriteLine("Null adapter");
                this.isNicConnecting = false;
                return false;
            }

            // using a credential object to store the user's password, not the preshared key.
            var credential = new PasswordCredential();
            credential.Password = tarPassword;

            // Cleared before the attempt so isConnected stays false while connecting and after any
            // failure.
            this.isConnected = false;
            WiFiConnectionResult res;
            try
            {
                res = await this.wifiadapter.ConnectAsync(this.mTargetNetwork, WiFiReconnectionKind.Manual, credential);
            }
            catch (Exception e)
            {
                // A throw (the adapter or the network gone) fails this call and frees the next.
                System.Console.WriteLine("CWiFiInfo: ConnectAsync fail: " + e.Message);
                this.isNicConnecting = false;
                return false;
            }

            System.Console.WriteLine("CWiFiInfo: ConnectAsync result: " + res.ConnectionStatus.ToString());

            // Compares the status enum's name text, so only the Success value yields true.
            this.isConnected = (res.ConnectionStatus.ToString().Trim().Equals("Success"));
            this.isNicConnecting = false;

            return this.isConnected;
        }

        /// <summary>
        /// Nothing is awaited here; the SSID argument is only logged, and the adapter drops
        /// whatever connection it has.
        /// </summary>
        public async void WiFiDisconnectFromDock(string tarDockSSID)
        {

            if (this.wifiadapter == null )
            {
                System.Console.WriteLine("Null adapter");
                return;
            }

            System.Console.WriteLine("Wi-Fi disconnecting from the dock " + tarDockSSID);
            // disconnect the adapter
            this.wifiadapter.Disconnect();
        }

        public async Task<bool> CheckConnectedToDock(string tDockSSID)
        {
            bool res = false;


            if (this.wifiadapter == null)
            {
                System.Console.WriteLine("Null adapter");
                return false;
            }

            // A null profile means no connection, leaving the result false; otherwise the trimmed
            // profile name must equal the SSID exactly.
            ConnectionProfile profile = await this.wifiadapter.NetworkAdapter.GetConnectedProfileAsync();
            if (profile != null)
            {
                res = profile.ProfileName.Trim().Equals(tDockSSID);
            }

            return res;
        }
        /// <summary>
        /// Function that enumerates all of the Wi-Fi adapters in the system.
        /// </summary>

        public async Task<bool> EnumerateWiFiAdapter()
        {
            // Ask for access to wifi    
            if (await WiFiAdapter.RequestAccessAsync() != WiFiAccessStatus.Allowed)
            {
                // Returns without setting WiFiAdapterCollection, so GetWiFiInterface marks the
                // list as not retrieved.
                System.Console.WriteLine("Not Allow ot get Wifi Adapter");
                return false;
            }
            // Retrieve the DeviceInformation associated with any WiFi device in the system.
            this.WiFiAdapterCollection = await DeviceInformation.FindAllAsync(WiFiAdapter.GetDeviceSelector());

            return true;
        }
        public Dictionary<string, string[]> GetWiFiList(string filterName)
        {

            // Keyed by SSID; the first BSS seen for a name across all interfaces is kept and later
            // duplicates are skipped.
            Dictionary<string, string[]> MyWifiList = new Dictionary<string, string[]>();

            foreach (var wlanIface in this.wlanClient.Interfaces)
            {
                bssList = wlanIface.GetNetworkBssList();

                foreach (var network in bssList)
                {
                    string strSsid = GetStringForSSID(network.dot11Ssid);
                    // With filterName "AB", "DIRECT-AB-1234" matches and "DIRECT-XY" does not; the
                    // match is case-sensitive.
                    if (strSsid.StartsWith("DIRECT-" + filterName) &&
                        !string.IsNullOrWhiteSpace(strSsid) &&
                        !MyWifiList.ContainsKey(strSsid)
                        )
                    {
                        // Unlike the other band tests, the first digit must be exactly '5', so 6
                        // GHz entries are dropped; each value array is MAC, RSSI, frequency.
                        if (network.chCenterFrequency.ToString()[0] == '5')
                        {
                            List<string> bssValues = new List<string>() { GetMacFromByte(network.dot11Bssid) };
                            bssValues.Add(network.rssi.ToString());          //信号强度 (dBm)
                            bssValues.Add(network.chCenterFrequency.ToString());       //无线电频率
                            MyWifiList.Add(strSsid, bssValues.ToArray());


                        }
                    }//end if
                }
            }//end foreach

            return MyWifiList;


        }

        public bool GetTargetNetowrkBySSID(string tarSSID)
        {
            foreach (var availableNetwork in
                this.wifiadapter.NetworkReport.AvailableNetworks)
            {
                // Uses the same first-digit band test as GetRFLinkStatus on the adapter's latest
                // report, so a prior DoWiFiScan makes newly visible networks selectable.
                if (availableNetwork.ChannelCenterFrequencyInKilohertz.ToString()[0] >= '5' &&
                                            availableNetwork.Ssid.Equals(tarSSID))
                {
                    this.mTargetNetwork = availableNetwork;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Being async void, callers cannot await it; isScanning stays true until the scan finishes
        /// and mScanResult has been rebuilt.
        /// </summary>
        public async void DoWiFiScan()
        {
            if (this.wifiadapter == null || this.isScanning == true)
            {
                System.Console.WriteLine("Null adapter or isScanning");
                return;
            }

            this.isScanning = true ;

            try
            {
                await this.wifiadapter.ScanAsync();
            }
            catch
            {
                // On scan failure the flag is released and mScanResult keeps its previous
                // contents.
                this.isScanning = false;
                return;
            }


            GetWiFiAvailableNetwork();

            this.isScanning = false;
        }

        public string LinkedWiFiSSID(int In_idx)
        {
            if (Wlan.WlanInterfaceState.Connected == wlanClient.Interfaces[In_idx].InterfaceState)
            {
                return wlanClient.Interfaces[In_idx].CurrentConnection.profileName;
            }
            else
            {
                // The state name is appended to the text so callers can see why no profile name
                // was returned.
                return "NOT-connected:InterfaceState-" + wlanClient.Interfaces[In_idx].InterfaceState.ToString();
            }
        }

        public string GetIPv4Address(string IPv4filter)
        {
            foreach (var i in NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up))
            {
                foreach ( var j in i.GetIPProperties().UnicastAddresses)
                {
                    if ( j.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && 
                        j.Address.ToString().StartsWith(IPv4filter) )
                    {
                        return j.Address.ToString();
                    }
                }
            }
            return "";
        }

        public bool IsP2PLinked()
        {
            System.Console.WriteLine("IsP2PLinked: check networkInterfaces ");
            foreach (var i in NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up))
            {
                System.Console.WriteLine(i.Description + " status: " + i.OperationalStatus.ToString());
                // Uses the same description test as GetRFLinkStatusBySSID to detect an active
                // Wi-Fi Direct link.
                if (i.Description.Contains("Microsoft Wi-Fi Direct Virtual Adapter") && i.OperationalStatus == OperationalStatus.Up)
                {
                    System.Console.WriteLine("Microsoft Wi-Fi Direct Virtual Adapter is up");
                    return true;
                }
            }

            System.Console.WriteLine("p2p NOT connected: No Microsoft Wi-Fi Direct Virtual Adapter is up");
            return false;
        }

        public string GetCntedNicMacAddress(string IPFilter, out string NicSpeed)
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                // Only up 802.11 interfaces are considered, unlike GetIPv4Address, which accepts
                // any type.
                if ( networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    foreach (UnicastIPAddressInformation ip in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        string localIP = ip.Address.ToString();
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && localIP.StartsWith(IPFilter))
                        {
                            // Formats each physical address byte as two upper-case hex digits
                            // joined by colons, e.g. "00:1A:2B:3C:4D:5E".
                            string tmpMac = String.Join(":", (from z in networkInterface.GetPhysicalAddress().GetAddressBytes() select z.ToString("X2")).ToArray());
                            NicSpeed = networkInterface.Speed.ToString();
                            // Speed is in bits per second; cutting the last five digits turns
                            // 866700000 into "8667".
                            NicSpeed = NicSpeed.Substring(0, NicSpeed.Length - 5);
                            return  tmpMac;
                        }
                    }
                }
            }
            // When nothing matches, the speed is "0" and the MAC is an empty string.
            NicSpeed = "0";
            return "";
        }

    }//end class

}//end namespace
