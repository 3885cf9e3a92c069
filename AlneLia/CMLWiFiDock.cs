/*
 * Extends the dock wrapper with Wi-Fi, reaching the dock either by joining its access point (STA
 * link) or by a Wi-Fi Direct (P2P) connection. Both go through a CWFDConnector and its wifiInfo.
 * DockSSID names the target, and SetTargetDock and SetDockSSID keep it and the connector's TarSSID
 * in step. Scan results are narrowed to docks by SSID prefix, or by "DIRECT-" plus a BSSID prefix,
 * and the strongest RSSI is picked. Connect methods poll connector flags in 10 ms steps up to a
 * caller-given count and record success in IsDeviceAPLinked or IsDeviceP2PLinked, which
 * WiFiDisconnect and IsDockLinkActive read. Removing the server or SMI also drops the Wi-Fi link
 * after RemoveSvrDelay.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using MLDockCtrl;
using WelraRix;
namespace AlneLia
{
    public class CMLWiFiDock : CMLDock
    {
        private String DockSSID;
        /// <summary>
        /// Given to the connector at construction and on every AP connect.
        /// </summary>
        public string PINCode = "00000000";
        public CWFDConnector wfdConnector;
        /// <summary>
        /// Set by SetWiFiAdapter; the link and status queries read it, so the adapter should be
        /// chosen first.
        /// </summary>
        public int mNicIdx;
        public bool isUsingWiFiDirect;
        public bool EnableWiFiDirect;
        public bool IsSTALinked;
        public bool IsDeviceAPLinked;

        /// <summary>
        /// Set only by a successful ConnectToP2PTarget, and cleared by IsP2PLinked when the adapter
        /// reports no P2P link, or by WiFiDisconnect.
        /// </summary>
        public bool IsDeviceP2PLinked;
        /// <summary>
        /// Chosen by IsFindTargetWiFiDirectDevice and read by ConnectToP2PTarget,
        /// IsP2PConnectToTarget and p2pConnectErrorHandle.
        /// </summary>
        public CWelraRixInfo P2PTargetDevice = null;
        /// <summary>
        /// Read from the settings file once per instance and passed to Thread.Sleep as
        /// milliseconds.
        /// </summary>
        private int RemoveSvrDelay = SetupIni.GetIniInt("DelayTimeoutRetry", "RemoveSvrDelay");
        /// <summary>
        /// Filled by GetLinkedNetworkAP or IsWiFiLinked. CheckLinkedAP_PhyType, GetLinkedAPCh and
        /// CheckLinkedP2PSpeed dereference it, so one of those two must have run first.
        /// </summary>
        public CWelraRixInfo LinkedAPNetwork = null;

        /// <summary>
        /// FilterDock accepts only BSSIDs that begin with this exact, case-sensitive text.
        /// </summary>
        public const String DockBSSIDFilter = "72:b3:d5";
        /// <summary>
        /// The connector gets the initial DockSSID here; later changes reach it through TarSSID.
        /// </summary>
        public CMLWiFiDock(String In_DockIP, String In_DockSSID, bool In_EnableWiFiDirect,int In_SshTimeout, int In_Processtimeout) : base(In_DockIP, In_SshTimeout, In_Processtimeout)
        {
            DockSSID = In_DockSSID;
            EnableWiFiDirect = In_EnableWiFiDirect;
            wfdConnector = new CWFDConnector(PINCode,DockSSID);
        }
        /// <summary>
        /// IsStopLink is set by WiFiDisconnect rather than here. The delay separates deleting the
        /// server from dropping the Wi-Fi link.
        /// </summary>
        public override void RemoveServer()
        {
            Console.WriteLine("RemoveServer");

            StopServer();
            System.Threading.Thread.Sleep(RemoveSvrDelay);
            WiFiDisconnect();
        }
        /// <summary>
        /// Deletes the server without clearing isDocking and then drops the link. RecoverSMI's
        /// second wait therefore keeps polling unless something else clears the flag.
        /// </summary>
        public override void RemoveSMI()
        {
            if (!isDocking)
                return;
            Console.WriteLine("RemoveSMI()");

            mUSBservice.DeleteServer();

            System.Threading.Thread.Sleep(RemoveSvrDelay);
            WiFiDisconnect();
        }
        /// <summary>
        /// Same timing as the base version, about 5 s and then In_interval seconds of 10 ms polls,
        /// but the overridden RemoveSMI here also drops the Wi-Fi link.
        /// </summary>
        public override void RecoverSMI(int In_interval)
        {
            System.Console.WriteLine("public void RecoverSMI(int In_interval)");
            IsRecoverSMIProcessing = true;
            int i = 0;

            while (++i < 500)   //5s
            {
                if (!isDocking)
                {
                    System.Console.WriteLine("RecoverSMI: is NOT docking anymore");
                    goto RecoverSMIFail;
                }
                Thread.Sleep(10);
            }

            RemoveSMI();
            i = 0;
            int j = In_interval * 100;
            while (++i < j)    //wait for several seconds
            {
                if (!isDocking)
                {
                    System.Console.WriteLine("RecoverSMI: is NOT docking anymore");
                    goto RecoverSMIFail;
                }
                Thread.Sleep(10);
            }
            IsRecoverSMIProcessing = false;
            return;

        RecoverSMIFail:
            System.Console.WriteLine("[ERR]RecoverSMIFail");
            IsRecoverSMIProcessing = false;
            return;
        }
        #region Link related
        /// <summary>
        /// Reads the live link on mNicIdx for DockSSID; GetRFLinkStatusFromScanResult uses only the
        /// last scan.
        /// </summary>
        public CMLWiFiLinkInfo GetRFLinkStatus()
        {
            return wfdConnector.wifiInfo.GetRFLinkStatus(mNicIdx, DockSSID);
        }
        public CMLWiFiLinkInfo GetRFLinkStatusFromScanResult()
        {
            return wfdConnector.wifiInfo.GetRFLinkStatusBySSID(DockSSID);
        }
        #region STA Link
        /// <summary>
        /// The index is stored even when the connector rejects the adapter.
        /// </summary>
        public Boolean SetWiFiAdapter(int In_NICIdx)
        {
            mNicIdx = In_NICIdx;
            return wfdConnector.wifiInfo.SetWiFiAdapter(In_NICIdx);
        }
        public CWelraRixInfo GetLinkedNetworkAP()
        {
            LinkedAPNetwork = wfdConnector.wifiInfo.GetLinkedNetwork(mNicIdx);
            return LinkedAPNetwork;
        }
        public int CheckLinkedAP_PhyType()
        {
            int Out_Result = 0;
            Console.WriteLine("CheckLinkedAP_PhyType, " + LinkedAPNetwork.phykind + ", AP speed: " + LinkedAPNetwork.speed);
            // Result codes: 0 means none of the checks matched, 1 means the PHY kind is unknown, 2
            // means it is below dot11_phy_type_vht (8), and 3 means the speed is 300 or less. The
            // first match wins, so a PHY value of 9 at speed 300 gives 3.
            if (LinkedAPNetwork.phykind.ToString().ToUpper() == "UNKNOWN")
                Out_Result = 1;
            else if (LinkedAPNetwork.phykind < CWelraRixInfo._DOT11_PHY_TYPE.dot11_phy_type_vht)
                Out_Result = 2;
            else if (LinkedAPNetwork.speed <= 300)
                Out_Result = 3;

            return Out_Result;
        }
        public string GetLinkedAPCh()
        {
            return LinkedAPNetwork.channel;
        }

        /// <summary>
        /// Refreshes LinkedAPNetwork only when linked; on false the old value stays.
        /// </summary>
        public bool IsWiFiLinked(int In_NICIdx)
        {
            if (wfdConnector.wifiInfo.IsLinked(In_NICIdx))
            {
                LinkedAPNetwork = wfdConnector.wifiInfo.GetLinkedNetwork(In_NICIdx);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Only ever sets IsDeviceAPLinked. A link to a different SSID returns false and leaves the
        /// flag as it was.
        /// </summary>
        public bool IsLinkedToTargetDockAP()
        {
            if (!wfdConnector.wifiInfo.IsLinked(mNicIdx))
                return false;

            string Linked_SSID = wfdConnector.wifiInfo.LinkedWiFiSSID(mNicIdx);
            Console.WriteLine("IsLinkedToTargetDockAP: linked " + Linked_SSID + ", target: " + DockSSID);   
            if (Linked_SSID == DockSSID)
            {
                IsDeviceAPLinked = true;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns false straight from the cached flag, so a P2P link not made by
        /// ConnectToP2PTarget is never reported.
        /// </summary>
        public bool IsP2PLinked()
        {
            if (!IsDeviceP2PLinked)
                return false;
            if (!wfdConnector.wifiInfo.IsP2PLinked())
            {
                IsDeviceP2PLinked  = false;
                Console.WriteLine("IsP2PLinked: wifiInfo.IsP2PLinked() false, IsDeviceP2PLinked " + IsDeviceP2PLinked);
            }
            return IsDeviceP2PLinked;
        }
        #endregion

        public bool IsDockLinkActive()
        {
            return  (IsDeviceAPLinked || IsDeviceP2PLinked);
        }

        /// <summary>
        /// Waits while the NIC is still connecting, for up to In_timeout+1 polls of 10 ms, so 100
        /// gives about 1 s. When connecting ends, it records and returns isConnected; on timeout it
        /// returns false and leaves IsDeviceAPLinked unchanged.
        /// </summary>
        public bool ConnectToTargetAP(int In_timeout)
        {
            wfdConnector.WiFiConnectToDock(DockSSID, PINCode);
            Thread.Sleep(1);
            while (In_timeout-- >= 0)
            {
                if (wfdConnector.wifiInfo.isNicConnecting)
                    Thread.Sleep(10);
                else
                {
                    IsDeviceAPLinked = wfdConnector.wifiInfo.isConnected;
                    return wfdConnector.wifiInfo.isConnected;
                }
            }
            return false;
        }
        public bool IsFindTargetAviableNetwork()
        {
            return (wfdConnector.wifiInfo.GetTargetNetowrkBySSID(DockSSID));
        }
        /// <summary>
        /// Compares the first 4 characters of DockSSID, or 11 with Wi-Fi Direct enabled. For
        /// example, DockSSID "DIRECT-ab1234" with Wi-Fi Direct compares "DIRECT-ab12". DockSSID
        /// must be at least that long for Substring.
        /// </summary>
        public bool IsDockSSID(string In_SSID)
        {
            int DockEndIdx = 4;
            if (EnableWiFiDirect)
                DockEndIdx = DockEndIdx + 7;
            return In_SSID.StartsWith(DockSSID.Substring(0, DockEndIdx));
        }
        public CWelraRixInfo SelectDockSSIDFromWiFiAvailableNetwork()
        {
            // When nothing matches, an empty CWelraRixInfo with a null ssid is returned.
            // Otherwise the strongest RSSI wins, and ties keep the earlier entry.
            CWelraRixInfo linkNetwork = new CWelraRixInfo();
            foreach (var NetworkItem in wfdConnector.wifiInfo.mScanResult)
            {
                if (IsDockSSID(NetworkItem.ssid))
                {
                    if (null == linkNetwork.ssid)
                    {
                        linkNetwork = NetworkItem;
                        continue;
                    }
                    if (NetworkItem.rssi > linkNetwork.rssi)
                        linkNetwork = NetworkItem;
                }
            }
            return linkNetwork;
        }

        #endregion
        #region WiFiDirect

        /// <summary>
        /// Returns busy at once if a scan is running. A watcher starts only when p2pStatus is
        /// ready; otherwise the method just waits out whatever scan is in progress.
        /// </summary>
        public CWFDConnector.WiFiStatus  WiFiDirectScan(int In_timeout)
        {
            if (wfdConnector.isStillScanning)
            {
                Console.WriteLine("[INFO] WiFiDirectScan busy");
                return CWFDConnector.WiFiStatus.busy;
            }

            if (CWFDConnector.WiFiStatus.ready == wfdConnector.p2pStatus)
            {
                Console.WriteLine("[INFO] WiFiDirectScan: StartWatcher - target: " + wfdConnector.TarSSID);
                wfdConnector.StartWatcher(true);
            }
            // Waits In_timeout polls of 10 ms. A scan still running after that is reported as
            // timeout.
            while (wfdConnector.isStillScanning)
            {
                if (In_timeout-- >= 0)
                    Thread.Sleep(10);
                else 
                    break;
            }
            if (wfdConnector.isStillScanning)
            {
                Console.WriteLine("[INFO] WiFiDirectScan timeout");
                return CWFDConnector.WiFiStatus.timeout;
            }

            Console.WriteLine("[INFO] WiFiDirectScan scan_done");
            return CWFDConnector.WiFiStatus.scan_done;
        }

        /// <summary>
        /// Exact SSID match, and the first match wins. A miss leaves the previous P2PTargetDevice
        /// in place.
        /// </summary>
        public Boolean IsFindTargetWiFiDirectDevice()
        {
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; i++)
            {
                if (wfdConnector.mWFDScanResult[i].ssid == DockSSID)
                {
                    P2PTargetDevice = wfdConnector.mWFDScanResult[i];
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same pick as the STA variant but over P2P results flagged IsDock, so EnumerateP2PDevice
        /// must run first to set those flags and RSSI values.
        /// </summary>
        public CWelraRixInfo SelectDockSSIDFromWiFiP2PAvailableNetwork()
        {
            CWelraRixInfo linkNetwork = new CWelraRixInfo();
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; i++)
            {
                var NetworkItem = wfdConnector.mWFDScanResult[i];
                if (NetworkItem.IsDock)
                {
                    if (null == linkNetwork.ssid)
                    {
                        linkNetwork = NetworkItem;
                        continue;
                    }
                    if (NetworkItem.rssi > linkNetwork.rssi)
                        linkNetwork = NetworkItem;
                }
            }
            return linkNetwork;
        }
        /// <summary>
        /// Tags dock entries and copies their RSSI from the regular scan so P2P results can be
        /// ranked by signal.
        /// </summary>
        public void EnumerateP2PDevice()
        {
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; i++)
            {
                var NetworkItem = wfdConnector.mWFDScanResult[i];
                if (IsDockSSID(NetworkItem.ssid))
                {
                    wfdConnector.mWFDScanResult[i].IsDock = true;
                    wfdConnector.mWFDScanResult[i].rssi = GetP2PDeviceRSSIBySSID(NetworkItem.ssid);
                }
            }
        }
        /// <summary>
        /// Returns the RSSI of the first regular-scan entry with this SSID, or -99.0 when there is
        /// none.
        /// </summary>
        public double GetP2PDeviceRSSIBySSID(String In_SSID)
        {
            foreach (var NetworkItem in wfdConnector.wifiInfo.mScanResult)
            {
                if (NetworkItem.ssid == In_SSID)
                {
                    return NetworkItem.rssi;
                }
            }
            return -99.0;
        }
        /// <summary>
        /// Each call can start a new association only when the result is unknown.
        /// </summary>
        public CWFDConnector.WiFiStatus ConnectToP2PTarget(int In_timeout)
        {
            // Association starts only from unknown. Otherwise the loop just waits on the
            // association already under way.
            if (CWFDConnector.WiFiStatus.unknown == wfdConnector.P2PAccociateResult)
            {
                wfdConnector.P2PConnectToDevice(P2PTargetDevice);
            }
            Thread.Sleep(1);

            // Once association stops, a done result is verified against the dock's SSID. Any other
            // result, or an unmatched check result, gives busy. Still processing after
            // In_timeout polls of 10 ms gives timeout.
            while (In_timeout-- >= 0)
            {
                if (!wfdConnector.IsP2PAccociateProcessing)
                {
                    if (CWFDConnector.WiFiStatus.assocaited == wfdConnector.P2PAccociateResult)
                    {
                        switch (IsP2PConnectToTarget())
                        {
                            case CWFDConnector.WiFiStatus.busy:
                                return CWFDConnector.WiFiStatus.busy;
                            case CWFDConnector.WiFiStatus.sucess:
                                IsDeviceP2PLinked = true;
                                return CWFDConnector.WiFiStatus.sucess;
                            case CWFDConnector.WiFiStatus.MACConflict:
                                return CWFDConnector.WiFiStatus.MACConflict;
                        }
                    }
                    return CWFDConnector.WiFiStatus.busy;
                }
                Thread.Sleep(10);
            }
            return CWFDConnector.WiFiStatus.timeout;
        }
        /// <summary>
        /// The channel string is looked up in WiFiChannelSet before it is sent to the dock at
        /// DockIP.
        /// </summary>
        public Boolean SetDockChannel(String In_channel)
        {
            return CDockInfo.SetDockFreq(DockIP, CWelraRixInfo.WiFiChannelSet[In_channel]);
        }
        #endregion
        /// <summary>
        /// The AP link is dropped only while the adapter is still on DockSSID; otherwise
        /// IsDeviceAPLinked stays true. The P2P link is dropped on its flag alone.
        /// </summary>
        public void WiFiDisconnect()
        {
            IsStopLink = true;
            if (IsDeviceAPLinked)
            {
                if (IsLinkedToTargetDockAP())
                {
                    wfdConnector.APDisconnect();
                    IsDeviceAPLinked = false;
                }
            }

            if (IsDeviceP2PLinked)
            {
                wfdConnector.P2PDisconnect();
                IsDeviceP2PLinked = false;
            }

        }
        #region WiFiScanFunc

        /// <summary>
        /// Dock entries from the last regular scan, ordered by CWelraRixInfo.CompareByRSSI.
        /// </summary>
        public List<CWelraRixInfo> GetWiFiScanResult()
        {
            List<CWelraRixInfo> filterResult = FilterDock(wfdConnector.wifiInfo.mScanResult);

            filterResult.Sort(CWelraRixInfo.CompareByRSSI);

            return filterResult;
        }

        /// <summary>
        /// Both the "DIRECT-" SSID prefix and the BSSID prefix must match. Each match is marked
        /// IsDock as it is collected.
        /// </summary>
        public List<CWelraRixInfo> FilterDock(List<CWelraRixInfo> In_NetworkList)
        {
            List<CWelraRixInfo> filterResult = new List<CWelraRixInfo>();

            foreach (var item in In_NetworkList)
            {
                if (item.ssid.StartsWith("DIRECT-") && (item.Bssid.StartsWith(DockBSSIDFilter)))
                {
                    item.IsDock = true;
                    filterResult.Add(item);
                }
            }

            return filterResult;
        }

        public List<CWelraRixInfo> CompareNetworkList(List<CWelraRixInfo> In_NetworkList_1, List<CWelraRixInfo> In_NetworkList_2)
        {
            List<CWelraRixInfo> newNetworkList = new List<CWelraRixInfo>();

            // Returns entries of the second list that are absent from the first under
            // WelraRixComparer. Except yields distinct items, so duplicates collapse to one.
            foreach (var item in In_NetworkList_2.Except(In_NetworkList_1, new WelraRixComparer()))
            {
                Console.WriteLine("add new dock: " + item.ssid);
                newNetworkList.Add(item);
            }

            return newNetworkList;
        }
        #endregion
        /// <summary>
        /// Updates the IP through the base class, then sets the SSID both here and in the
        /// connector, so later scans and connects aim at the new dock.
        /// </summary>
        public override void SetTargetDock(CWelraRixInfo In_Dock)
        {
            base.SetTargetDock(In_Dock);
            DockSSID = In_Dock.ssid;
            wfdConnector.TarSSID = DockSSID;
        }
        
        /// <summary>
        /// Passes the current P2PTargetDevice to the connector's cleanup.
        /// </summary>
        public void p2pConnectErrorHandle()
        {
            wfdConnector.P2PConnecterClean(P2PTargetDevice);
        }

        /// <summary>
        /// Setting ready lets the next WiFiDirectScan start a new watcher.
        /// </summary>
        public void ResetP2PScan()
        {
            wfdConnector.p2pStatus = CWFDConnector.WiFiStatus.ready;
        }

        #region
        /// <summary>
        /// Reads LinkedAPNetwork, so it needs a prior GetLinkedNetworkAP or IsWiFiLinked. Speeds of
        /// 300 or less give false, the same threshold as result 3 in CheckLinkedAP_PhyType.
        /// </summary>
        public Boolean CheckLinkedP2PSpeed()
        {
            Console.WriteLine("[INFO] CheckLinkedP2P speed: " + LinkedAPNetwork.speed);
            if (LinkedAPNetwork.speed <= 300)
                return false;
            return true;
        }

        /// <summary>
        /// Asks the dock itself over DockIP, unlike GetDockSSID, which returns the local field.
        /// </summary>
        public string GetDockSSIDFromDevice()
        {
            return CDockInfo.GetDockSSID(DockIP);
        }
        public CWFDConnector.WiFiStatus IsP2PConnectToTarget()
        {
            string DevSetting = "";
            // Up to 3 reads, 10 ms apart. An empty string means the dock gave no SSID, so three
            // empty reads give busy.
            for (int i = 0; i < 3; i++)
            {
                DevSetting = CDockInfo.GetDockSSID(DockIP);
                if ("" != DevSetting)
                    break;
                Console.WriteLine("[INFO] IsP2PConnectToTarget retry Count: " + i + " , devicesetting " + DevSetting);
                Thread.Sleep(10);
            }
            Console.WriteLine("[INFO] P2PTargetDevice: " + P2PTargetDevice.ssid + ", Current connected device: " + DevSetting);
            if ("" == DevSetting)
            {
                Console.WriteLine("[INFO] GetDockSSID fail");
                return CWFDConnector.WiFiStatus.busy;
            }
            else if (DevSetting == P2PTargetDevice.ssid)
                return CWFDConnector.WiFiStatus.sucess;
            else
                return CWFDConnector.WiFiStatus.MACConflict;
        }
        public string GetDockSSID()
        {
            return DockSSID;
        }
        /// <summary>
        /// Same SSID update as SetTargetDock, but without changing the IP.
        /// </summary>
        public void SetDockSSID(string In_SSID)
        {
            DockSSID = In_SSID;
            wfdConnector.TarSSID = DockSSID;
        }
        #endregion
    }
}
