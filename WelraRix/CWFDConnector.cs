/*
 * Finds Wi-Fi Direct devices with a DeviceWatcher, pairs with a chosen one using a PIN, opens a
 * WiFiDirectDevice to it and reports every stage through public status fields that callers poll.
 * The expected order is: construct (builds the watcher, status ready), StartWatcher (status busy,
 * both result lists cleared), let the watcher callbacks mark scan_done, pass an entry from
 * mWFDScanResult to P2PConnectToDevice, then release with P2PDisconnect or P2PConnecterClean.
 * Ordinary access-point work (connect, disconnect, scan, speed, interface count) is handed
 * straight to a CWiFiInfo instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices;
using Windows.Devices.Enumeration;
using System.Net.NetworkInformation;
using Windows.Devices.WiFiDirect;
using Windows.Devices.WiFi;
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Connectivity;

namespace WelraRix
{
    public partial class CWFDConnector
    {
        /// <summary>
        /// One wrapper per device the watcher reports. Added appends to it; Removed and Updated
        /// find entries by DeviceInfo.Id.
        /// </summary>
        public List<DiscoveredDevice> DiscoveredDevices { get; } = new List<DiscoveredDevice>();
        private List<WiFiDirectConfigurationMethod> _supportedConfigMethods =  new List<WiFiDirectConfigurationMethod>();
        /// <summary>
        /// Built once by createWatcher and reused, so each StartWatcher restarts the same watcher
        /// with the same handlers.
        /// </summary>
        public DeviceWatcher _deviceWatcher;
        /// <summary>
        /// One entry per Added event since the last StartWatcher. OnDeviceRemoved does not touch
        /// it, so an entry outlives its device's removal while still holding its p2pDevice wrapper
        /// for connecting.
        /// </summary>
        public List<CWelraRixInfo> mWFDScanResult = new List<CWelraRixInfo>();

        public CWiFiInfo wifiInfo = new CWiFiInfo();
        /// <summary>
        /// Compared with each discovered device's name to spot the target; APDisconnect also uses
        /// it as the access-point SSID.
        /// </summary>
        public string TarSSID = "NO-Target";
        /// <summary>
        /// Outcome of the latest connection: assocaited on success, a specific failure value
        /// otherwise, and unknown again after a disconnect event or cleanup.
        /// </summary>
        public WiFiStatus P2PAccociateResult = WiFiStatus.unknown;
        public string err_exception = "";
        /// <summary>
        /// Guards StartWatcher against restarting a running scan. It is cleared when the target is
        /// found, when enumeration completes, and by both disconnect methods.
        /// </summary>
        public bool isStillScanning = false;
        public string DockIP = "";
        /// <summary>
        /// ready after construction and after disconnect, busy while scanning, scan_done once the
        /// watcher has been stopped.
        /// </summary>
        public WiFiStatus p2pStatus = WiFiStatus.unknown;
        public bool isWFDErrorOccurred = false;
        /// <summary>
        /// When true the scan stops at the first device named TarSSID; when false it runs until
        /// enumeration completes.
        /// </summary>
        public bool isStopWhenFindTarget = true;

        /// <summary>
        /// The open Wi-Fi Direct connection. It is disposed and nulled before being replaced and on
        /// disconnect.
        /// </summary>
        public WiFiDirectDevice wfdDevice;
        public bool IsP2PAccociateProcessing = false;
        /// <summary>
        /// Set only after FromIdAsync succeeds; P2PDisconnect unpairs its device and
        /// StartConnectionAsync writes the link speed into it.
        /// </summary>
        private CWelraRixInfo ConnectedP2PDock = null;
        /// <summary>
        /// Static because the static OnPairingRequested reads it, so every instance shares one PIN
        /// and each constructor overwrites it.
        /// </summary>
        public static string setPincode = "00000000";

        public CWFDConnector(string setpincode, string In_TarSSID)
        {
            _supportedConfigMethods =  new List<WiFiDirectConfigurationMethod>();
            DiscoveredDevices = new List<DiscoveredDevice>();
            TarSSID = In_TarSSID;
            setPincode = setpincode;
            p2pStatus = WiFiStatus.ready;
            createWatcher();
        }

        /// <summary>
        /// The AssociationEndpoint selector lists devices that can be associated with, and the
        /// extra property asks for their information elements. The null check means handlers are
        /// attached only once, however often this is called.
        /// </summary>
        private void createWatcher()
        {
            if (_deviceWatcher == null)
            {
                 string deviceSelector = WiFiDirectDevice.GetDeviceSelector(WiFiDirectDeviceSelectorType.AssociationEndpoint);
                _deviceWatcher = DeviceInformation.CreateWatcher(deviceSelector, new[] { "System.Devices.WiFiDirect.InformationElements" });
               // // Add callbacks
                _deviceWatcher.Added += OnDeviceAdded;
                _deviceWatcher.Removed += OnDeviceRemoved;
                _deviceWatcher.Updated += OnDeviceUpdated;
                _deviceWatcher.EnumerationCompleted += OnEnumerationCompleted;
                _deviceWatcher.Stopped += OnStopped;
                Console.WriteLine("createWatcher");
            }
        }

        public void StartWatcher(bool in_isStopWhenFindTarget=true)
        {
            // A call during a running scan is ignored rather than restarting it.
            if (isStillScanning)
            {
                Console.WriteLine("Finding P2P Devices...isStillScanning");
                return;
            }
            
            if (_deviceWatcher == null)
            {
                createWatcher();
            }
            isStopWhenFindTarget= in_isStopWhenFindTarget;
            isStillScanning = true;
            p2pStatus = WiFiStatus.busy;

            // Clears the error left by an earlier attempt so this run starts clean.
            if (isWFDErrorOccurred)
            {
                isWFDErrorOccurred = false;
            }

            // Both lists are emptied together so their indexes start at 0 and stay in step while
            // devices are added.
            DiscoveredDevices.Clear();
            mWFDScanResult.Clear();
            Console.WriteLine("Finding P2P Devices: " + TarSSID);

            _deviceWatcher.Start();

        }
        /// <summary>
        /// Runs once for each device the watcher reports; each call grows DiscoveredDevices and
        /// mWFDScanResult by one.
        /// </summary>
        private void OnDeviceAdded(DeviceWatcher deviceWatcher, DeviceInformation deviceInfo)
        {
            DiscoveredDevice discoveredDevice = new DiscoveredDevice(deviceInfo);
            DiscoveredDevices.Add(discoveredDevice);

            CWelraRixInfo tempInfo = new CWelraRixInfo();
            tempInfo.Bssid = GetBSSIDByDeviceInformation(deviceInfo);
            tempInfo.IsWiFiDirect = true;
            tempInfo.ssid = deviceInfo.Name;
            // The index records where this device sits in DiscoveredDevices. OnDeviceRemoved
            // shifts later entries down, so the stored index can later point at a different device
            // or past the end; P2PConnecterClean goes by p2pDevice instead.
            tempInfo.Idx_P2P_DiscoveredDevices = DiscoveredDevices.Count - 1;

            mWFDScanResult.Add(tempInfo);
            tempInfo.p2pDevice = discoveredDevice;

            Console.WriteLine("Find p2p device: " + deviceInfo.Name);
            // Plain string equality, so the name must match TarSSID exactly, case included.
            // Stopping here ends Added events for this scan and marks it done at once.
            if (isStopWhenFindTarget && tempInfo.ssid == TarSSID)
            {
                Console.WriteLine("Find target device: " + deviceInfo.Name);
                Console.WriteLine("stop watcher");
                _deviceWatcher.Stop();
                p2pStatus = WiFiStatus.scan_done;
                isStillScanning = false;
            }
        }

        /// <summary>
        /// Drops the first 11 characters of the device Id and returns the rest; an Id shorter than
        /// 11 characters makes Substring throw.
        /// </summary>
        string GetBSSIDByDeviceInformation(DeviceInformation In_Info)
        {
            return (In_Info.Id.Substring(11));
        }
        /// <summary>
        /// Removes the first wrapper with a matching Id. The break is required: changing the list
        /// and then continuing the foreach would throw InvalidOperationException.
        /// </summary>
        private void OnDeviceRemoved(DeviceWatcher deviceWatcher, DeviceInformationUpdate deviceInfoUpdate)
        {
            foreach (var device in DiscoveredDevices)
            {
                if (device.DeviceInfo.Id == deviceInfoUpdate.Id)
                {
                    Console.WriteLine("Find p2p device: " + deviceInfoUpdate.Id + " OnDeviceRemoved");
                    DiscoveredDevices.Remove(device);
                    break;
                }
            }
        }
        /// <summary>
        /// Refreshes the matching wrapper in place, so entries in mWFDScanResult that share it see
        /// the new properties.
        /// </summary>
        private void OnDeviceUpdated(DeviceWatcher deviceWatcher, DeviceInformationUpdate deviceInfoUpdate)
        {
            foreach (var device in DiscoveredDevices)
            {
                if (device.DeviceInfo.Id == deviceInfoUpdate.Id)
                {
                    Console.WriteLine("Find p2p device: " + deviceInfoUpdate.Id + " OnDeviceUpdated");
                    device.UpdateDeviceInfo(deviceInfoUpdate);
                    break;
                }
            }
        }

        /// <summary>
        /// Fires when the first pass over existing devices ends. The watcher is stopped instead of
        /// kept for live changes, and scan_done is set even if the target was never seen, so
        /// callers must look through mWFDScanResult themselves.
        /// </summary>
        private void OnEnumerationCompleted(DeviceWatcher deviceWatcher, object o)
        {
            System.Console.WriteLine("DeviceWatcher enumeration completed");
            _deviceWatcher.Stop();
            isStillScanning = false;
            p2pStatus = WiFiStatus.scan_done;
        }

        /// <summary>
        /// Only logs; status fields are set wherever Stop is called.
        /// </summary>
        private void OnStopped(DeviceWatcher deviceWatcher, object o)
        {
            System.Console.WriteLine("DeviceWatcher stopped");
        }

        /// <summary>
        /// Returns at once, without reporting anything, when a connection is already in progress.
        /// </summary>
        public void P2PConnectToDevice(CWelraRixInfo In_Device)
        {
            if (IsP2PAccociateProcessing)
            {
                return;
            }
            IsP2PAccociateProcessing = true;
            // The connection runs without being awaited; callers poll IsP2PAccociateProcessing and
            // P2PAccociateResult for the outcome. The flag set above keeps a second connection
            // attempt from starting while one is running. A throw inside the connection (an empty
            // endpoint list, a missing device) ends it as a failure.
            StartConnectionAsync(In_Device.p2pDevice,In_Device).ContinueWith(t =>
            {
                err_exception = t.Exception.ToString();
                Console.WriteLine("P2PStartConnectionAsync fail : " + err_exception);
                isWFDErrorOccurred = true;
                P2PAccociateResult = WiFiStatus.fail;
                IsP2PAccociateProcessing = false;
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        /// <summary>
        /// Pairs if needed, opens the device, subscribes to its status changes, reads the first
        /// endpoint pair for the remote address and link speed, then reports success. Each early
        /// return clears IsP2PAccociateProcessing so another attempt can start.
        /// </summary>
        public async Task StartConnectionAsync(DiscoveredDevice discoveredDevice, CWelraRixInfo In_Device)
        {
            Console.WriteLine("P2PStartConnectionAsync ");
            Console.WriteLine("discoveredDevice {0}: Custom= {1}, IsPaired= {2}",
                discoveredDevice.DisplayName,
                discoveredDevice.DeviceInfo.Pairing.Custom,
                discoveredDevice.DeviceInfo.Pairing.IsPaired.ToString());
            // An already paired device skips pairing and goes straight to FromIdAsync.
            if (discoveredDevice.DeviceInfo.Pairing.IsPaired == false)
            {
                // Ask for user consent to complete pairing process
                if (!await RequestPairDeviceAsync(discoveredDevice.DeviceInfo.Pairing))
                {
                    P2PAccociateResult = WiFiStatus.p2p_pair_fail;
                    IsP2PAccociateProcessing = false;
                    isWFDErrorOccurred = true;
                    Console.WriteLine("RequestPairDeviceAsync fail!!");
                    return;
                }
            }
            Console.WriteLine("Pairing done and start to get wifi direct device!!");
            // A device kept from an earlier connection is released before it is replaced.
            if (wfdDevice != null)
            {
                wfdDevice.ConnectionStatusChanged -= OnConnectionStatusChanged;
                wfdDevice.Dispose();
                wfdDevice = null;
            }
            try
            {
                // The TaskCanceledException handler sits above the general one because it derives
                // from Exception; in the other order cancellation would be reported as
                // FromIdAsync_Fail.
                wfdDevice = await WiFiDirectDevice.FromIdAsync(discoveredDevice.DeviceInfo.Id);
            }
            catch (TaskCanceledException)
            {
                Console.WriteLine("FromIdAsync was canceled by user");
                P2PAccociateResult = WiFiStatus.FromIdAsync_cancel;
                IsP2PAccociateProcessing = false;
                isWFDErrorOccurred = true;
                return;
            }
            catch (Exception ed)
            {
                err_exception = ed.ToString();
                Console.WriteLine("FromIdAsync fail : " + err_exception.ToString());
                isWFDErrorOccurred = true;
                P2PAccociateResult = WiFiStatus.FromIdAsync_Fail;
                IsP2PAccociateProcessing = false;
                return;
            }
            // Recorded before the handler is attached so later disconnects know which device to
            // unpair.
            ConnectedP2PDock = In_Device;
            wfdDevice.ConnectionStatusChanged += new TypedEventHandler<WiFiDirectDevice, object>(this.OnConnectionStatusChanged);
            IReadOnlyList<EndpointPair> endpointPairCollection = wfdDevice.GetConnectionEndpointPairs();

            var endPointPair = endpointPairCollection[0];
            var hostName = endPointPair.RemoteHostName;
            // DockIP is the display text of the remote host name in the first endpoint pair.
            DockIP = hostName.DisplayName;

            P2PAccociateResult = WiFiStatus.assocaited;
            // GetConnectionEndpointPairs is read right after FromIdAsync succeeds; an empty
            // collection throws at index 0 above, before the result is set, and
            // P2PConnectToDevice ends the connection as failed.
            IsP2PAccociateProcessing = false;

            // The adapter reports bits per second; dividing by 1,000,000 gives whole Mbit/s,
            // dropping the fraction. Example: outbound 866,700,000 and inbound 433,300,000 give
            // 866 and 433, and the smaller, 433, is stored. This runs after
            // IsP2PAccociateProcessing is cleared, so a poller can see success before speed is
            // written.
            var outmax = endpointPairCollection[0].LocalHostName.IPInformation.NetworkAdapter.OutboundMaxBitsPerSecond / (1000 * 1000);
            var inmax = endpointPairCollection[0].LocalHostName.IPInformation.NetworkAdapter.InboundMaxBitsPerSecond / (1000 * 1000);
            ulong linkspeed = Math.Min(outmax, inmax);

            ConnectedP2PDock.speed = (long)linkspeed;

        }

        /// <summary>
        /// False when no device has been opened or it has been released; otherwise the live
        /// connection status.
        /// </summary>
        public bool CheckWFDDeviceStatus()
        {
            if (wfdDevice is null)
            {
                return false;
            }
            return (wfdDevice.ConnectionStatus == WiFiDirectConnectionStatus.Connected);
        }
        /// <summary>
        /// Only a disconnect is acted on, resetting the result so pollers see the link as gone.
        /// wfdDevice stays assigned until a disconnect method or the next connection releases it.
        /// </summary>
        private void OnConnectionStatusChanged(WiFiDirectDevice sender, object arg)
        {
            if (sender.ConnectionStatus == WiFiDirectConnectionStatus.Disconnected)
            {
                Console.WriteLine(string.Format("Connection status changed: {0}", sender.ConnectionStatus));
                P2PAccociateResult = WiFiStatus.unknown;
            }
        }
        /// <summary>
        /// True only for the Unpaired status; any other status, AlreadyUnpaired included, gives
        /// false.
        /// </summary>
        public async Task<bool> UnpairDev(DiscoveredDevice PairDev)
        {

            DeviceUnpairingResult result = await PairDev.DeviceInfo.Pairing.UnpairAsync();
            Console.WriteLine(String.Format("Unpair result: {0}", result.Status));
            return (result.Status == DeviceUnpairingResultStatus.Unpaired);
        }
        public async Task<bool> RequestPairDeviceAsync(DeviceInformationPairing pairing)
        {
            WiFiDirectConnectionParameters connectionParams = new WiFiDirectConnectionParameters();

            // Set GO intent to minimum to let remote device be GO
            connectionParams.GroupOwnerIntent = 0;

            // ProvidePin makes the system raise PairingRequested with that kind, which
            // OnPairingRequested answers with setPincode.
            DevicePairingKinds pairingKind = DevicePairingKinds.ProvidePin;

            connectionParams.PreferredPairingProcedure = WiFiDirectPairingProcedure.GroupOwnerNegotiation;


            DeviceInformationCustomPairing customPairing = pairing.Custom;
            // The handler is attached for this request only and taken off once it is answered,
            // so a retry on the same pairing object does not add it twice.
            customPairing.PairingRequested += OnPairingRequested;
            DevicePairingResult result = await customPairing.PairAsync(pairingKind, DevicePairingProtectionLevel.EncryptionAndAuthentication, connectionParams);
            customPairing.PairingRequested -= OnPairingRequested;
            // Both Paired and AlreadyPaired count as success. Any other status gives false, which
            // StartConnectionAsync reports as p2p_pair_fail.
            switch (result.Status)
            {
                case DevicePairingResultStatus.Paired:
                    return true;
                case DevicePairingResultStatus.AlreadyPaired:
                    return true;
                default:
                    Console.WriteLine("PairAsync fail DevicePairingResult" + result.Status.ToString());
                    return false;
            }

        }

        /// <summary>
        /// The deferral holds the pairing open until the handler has answered; disposing it at the
        /// end of the using block completes the request.
        /// </summary>
        private static void OnPairingRequested(DeviceInformationCustomPairing sender, DevicePairingRequestedEventArgs args)
        {
            using (args.GetDeferral())
            {

                switch (args.PairingKind)
                {
                    case DevicePairingKinds.DisplayPin:
                        Console.WriteLine("Show pin is " + args.Pin);
                        args.Accept();
                        return;
                    case DevicePairingKinds.ConfirmOnly:
                        Console.WriteLine("pbc accept");
                        args.Accept();
                        return;
                    case DevicePairingKinds.ProvidePin:
                        // The PIN comes from the static setPincode, which the last connector
                        // built set from its setpincode argument.
                        string pinCode = setPincode;
                        // With an empty PIN nothing is accepted, so the request goes unanswered.
                        if (!string.IsNullOrEmpty(pinCode))
                        {
                            Console.WriteLine("Accept pin");
                            args.Accept(pinCode);
                        }
                        return;
                    default:
                        // Any other pairing kind is accepted without input.
                        args.Accept();
                        return;
                }

            }
        }


        public async Task<bool> IsConnectedToDock(string In_SSID)
        {
            return (await wifiInfo.CheckConnectedToDock(In_SSID));
        }

        /// <summary>
        /// The caller gets control back before the scan finishes, with no task to await.
        /// </summary>
        public async void Scan()
        {
            await wifiInfo.wifiadapter.ScanAsync();
        }

        public async Task<bool> WiFiConnectToDock(string In_SSID, string In_PassWD)
        {
            return (await wifiInfo.WiFiConnectToDock(In_SSID, In_PassWD));
        }

        public string GetConnectedSpeed()
        {
            string speed;
            // The literal prefix is passed through to CWiFiInfo; only the speed returned through
            // the out parameter is used.
            wifiInfo.GetCntedNicMacAddress("192.168.137", out speed);
            return speed;
        }

        public int GetWiFiInfCount()
        {
            return wifiInfo.ExistWiFiInterfaces();
        }

        /// <summary>
        /// Disconnects from the access point named TarSSID.
        /// </summary>
        public void APDisconnect()
        {
            Console.WriteLine("APDisconnect " + TarSSID);
            wifiInfo.WiFiDisconnectFromDock(TarSSID);
        }
        /// <summary>
        /// Stops a running scan, then unpairs ConnectedP2PDock's device and releases wfdDevice. If
        /// either is null the throw is caught and logged, P2PAccociateResult keeps its value, and
        /// only p2pStatus returns to ready. UnpairDev is not awaited, so the device is disposed
        /// while unpairing may still run.
        /// </summary>
        public void P2PDisconnect()
        {
            if (isStillScanning == true)
            {
                RemoveWatcher();
                isStillScanning = false;
                Console.WriteLine("P2PDisconnect: isStillScanning - StopWatcher");
            }
            try {
                Console.WriteLine("UnpairDev " + ConnectedP2PDock.ssid);
                UnpairDev(ConnectedP2PDock.p2pDevice);
                wfdDevice.Dispose();
                wfdDevice = null;
                P2PAccociateResult = WiFiStatus.unknown;
                Console.WriteLine("P2PDisconnect: UnpairDev");
            }catch(Exception e)
            {
                Console.WriteLine("P2PDisconnect: UnpairDev err: "+e.Message);
            }
            p2pStatus = WiFiStatus.ready;
        }

        /// <summary>
        /// Like P2PDisconnect but unpairs the given device, and it resets P2PAccociateResult even
        /// when the try block fails.
        /// </summary>
        public void P2PConnecterClean(CWelraRixInfo In_Device)
        {
            if (isStillScanning == true)
            {
                RemoveWatcher();
                isStillScanning = false;
               Console.WriteLine("P2PConnecterClean: isStillScanning - StopWatcher");
            }
            try
            {
                Console.WriteLine("P2PDisconnect: UnpairDev " + In_Device.ssid);
                // The device is taken by reference, so removals since the scan do not change it.
                UnpairDev(In_Device.p2pDevice);
                wfdDevice.Dispose();
                wfdDevice = null;
                Console.WriteLine("P2PConnecterClean: Dispose");
            }
            catch (Exception e)
            {
                Console.WriteLine("P2PConnecterClean: UnpairDev err: " + e.Message);
            }
            P2PAccociateResult = WiFiStatus.unknown;
            p2pStatus = WiFiStatus.ready;
        }


        /// <summary>
        /// One set of values for two fields: p2pStatus uses ready, busy and scan_done, while
        /// P2PAccociateResult uses assocaited, the failure values and unknown.
        /// </summary>
        public enum WiFiStatus
        {
            sucess,
            no_wifi_nic,
            assocaite_fail,
            assocaited,
            scan_done,
            fail,
            timeout,
            p2p_pair_fail,
            FromIdAsync_cancel,
            FromIdAsync_Fail,
            busy,
            ready,
            MACConflict,
            unknown
        }
    }

}
