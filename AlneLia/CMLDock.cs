/*
 * Wraps one dock reached by IP, around a USB service object that connects, adds and deletes the
 * dock's server, plus public flags that other code reads to follow the docking state. Construction
 * may start a background ping-time check, and AddServer declines until that check has set
 * clientReady. StartServer sets isDocking on a connected result; StopServer, RemoveSMI and the
 * RecoverSMI wait loops all key off that flag. RecoverSMI normally runs on its own thread through
 * StartThread_RecoverSMI: it waits, deletes the server, then waits again, and leaves early once
 * isDocking turns false. Derived docks override RemoveServer, RemoveSMI, RecoverSMI and
 * SetTargetDock.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using MLDockCtrl;
using WelraRix;
using SyvaVel;
using MLDeviceManagement;

namespace AlneLia
{
    public class CMLDock
    {
        public string DockIP;
        /// <summary>
        /// Defaults only; CheckpingFunc overwrites timeout and pingtime from the settings file
        /// before passing them to CheckPingtime.
        /// </summary>
        public int timeout = 5;
        public int pingtime = 1;
        public CUSBService mUSBservice;
        private Thread CheckPingTime_Thread;
        /// <summary>
        /// Written by the ping-time thread and read by AddServer on the caller's thread.
        /// </summary>
        public CUSBServerInfo.USBServiceStatus status;
        /// <summary>
        /// Never changed in this class, so StartServer always asks ConnectServer for auto-connect.
        /// </summary>
        private bool IsUsbSrvAutoConnect = true;
        public bool IsReboot;
        /// <summary>
        /// Set by StartServer and by a DeviceConnected status, and cleared only by StopServer.
        /// </summary>
        public bool isDocking;
        public bool IsSMIRemoved;
        /// <summary>
        /// True while a RecoverSMI run is active; the finalizer checks it before touching
        /// Recover_Thread.
        /// </summary>
        public bool IsRecoverSMIProcessing;
        private Thread Recover_Thread;
        public CWelraRixInfo SettingFormdocksetting;
        public CMLMServiceClient mMLMSSrvClient = new CMLMServiceClient();
        public CMLDeviceManagement mDeviceManage = new CMLDeviceManagement();
        public bool IsStopLink;
        /// <summary>
        /// The USB service is built before InitialUSBService because the ping thread uses it.
        /// CDockCtrl.msSshTimeout is static, so the SSH timeout of the most recently constructed
        /// dock applies to all docks.
        /// </summary>
        public CMLDock(string In_DockIP, int In_SshTimeout, int In_Processtimeout)
        {
            DockIP = In_DockIP;
            mUSBservice = new CUSBService(DockIP, In_Processtimeout);
            mUSBservice.mUACBuffer = SetupIni.GetIniStr("Scan", "UACBuffer");
            InitialUSBService();
            CDockCtrl.msSshTimeout = In_SshTimeout;
            SettingFormdocksetting = new CWelraRixInfo();
        }
        /// <summary>
        /// Aborts a recovery thread that is still running when the object is finalized; any
        /// exception from Abort is swallowed.
        /// </summary>
        ~CMLDock()
        {
            if (IsRecoverSMIProcessing)
            {
                if (Recover_Thread != null && Recover_Thread.IsAlive)
                {
                    try { Recover_Thread.Abort(); }
                    catch { return; }
                }
            }
        }
        void InitialUSBService()
        {
            // The ping-time check runs only until CheckOnce is written as 1. After that, every new
            // dock goes straight to clientReady.
            if (!SetupIni.GetIniBool("Switch", "CheckOnce"))
            {
                // This is a background thread, so a pending check does not keep the process alive.
                // The status is set before it starts, so AddServer waits from the first call.
                status = CUSBServerInfo.USBServiceStatus.checkPing;
                CheckPingTime_Thread = new Thread(CheckpingFunc);
                CheckPingTime_Thread.IsBackground = true;
                CheckPingTime_Thread.Start();
            }
            else
            {
                Console.WriteLine("No trigger for checking ping time");
                status = CUSBServerInfo.USBServiceStatus.clientReady;
            }
        }
        void CheckpingFunc()
        {
            // While status is checkPing, AddServer refuses to add the server.
            status = CUSBServerInfo.USBServiceStatus.checkPing;
            timeout = SetupIni.GetIniInt("DelayTimeoutRetry", "Timeout_Reconnect");
            pingtime = SetupIni.GetIniInt("Scan", "Pingtime");
            mUSBservice.CheckPingtime(timeout, pingtime);
            // CheckOnce is stored before clientReady is set, so docks created later, including in
            // later runs, skip the check.
            SetupIni.SetIniStr("Switch", "CheckOnce", "1");
            status = CUSBServerInfo.USBServiceStatus.clientReady;
        }
        /// <summary>
        /// Returns true only for SrvConnected; any other status leaves isDocking unchanged.
        /// </summary>
        public bool StartServer()
        {
            if (mUSBservice.ConnectServer(IsUsbSrvAutoConnect) == CUSBServerInfo.USBServiceStatus.SrvConnected)
            {
                isDocking = true;
                return true;
            }
            return false;
        }
        public bool AddServer()
        {
            // Callers must retry until the ping-time thread has set clientReady.
            if (CUSBServerInfo.USBServiceStatus.checkPing == status)
            {
                Console.WriteLine("Wait for checking ping time finished");
                return false;
            }
            return mUSBservice.AddServer();
        }
        /// <summary>
        /// Clears isDocking before DeleteServer, so RecoverSMI's wait loops stop on their next
        /// poll. Calling it when not docking does nothing.
        /// </summary>
        public void StopServer()
        {
            if (!isDocking)
                return;
            Console.WriteLine("StopServer");

            isDocking = false;
            mUSBservice.DeleteServer();
        }
        /// <summary>
        /// IsStopLink stays set until InitialDock clears it.
        /// </summary>
        public virtual void RemoveServer()
        {
            Console.WriteLine("virtual_RemoveServer");
            IsStopLink = true;
            StopServer();
        }
        public CUSBServerInfo.USBServiceStatus GetUSBServiceSerStatus(bool In_IsChkSrvOnly)
        {
            CUSBServerInfo statusTmp = mUSBservice.GetServerStatus();
            Console.WriteLine("statusTmp: " + statusTmp.mStatus);
            // Only DeviceConnected sets isDocking. Other statuses never clear it.
            if (CUSBServerInfo.USBServiceStatus.DeviceConnected == statusTmp.mStatus)
                isDocking = true;

            return statusTmp.mStatus;
        }
        public async Task RebootDockAsync()
        {
            Console.WriteLine("[INFO] RebootDockAsync() ");
            IsReboot = true;
            // IsReboot stays true until InitialDock resets it.
            CDockCtrl.RebootDock(DockIP);
        }

        #region link related
        public CMLLinkInfo GetLinkStatus()
        {
            return null;
        }
        /// <summary>
        /// The flag is set before the thread starts, so callers see recovery as active at once. The
        /// thread is background, so it does not keep the process alive.
        /// </summary>
        public void StartThread_RecoverSMI(int In_interval)
        {
            Console.WriteLine("public void StartThread_RecoverSMI(int In_interval) ");
            IsRecoverSMIProcessing = true;
            Recover_Thread = new Thread(() => RecoverSMI(In_interval));
            Recover_Thread.IsBackground = true;
            Recover_Thread.Start();
        }

        public virtual void RemoveSMI()
        {
            if (!isDocking)
                return;
            Console.WriteLine("RemoveSMI");
            mUSBservice.DeleteServer();
        }
        /// <summary>
        /// Polls every 10 ms: 499 polls (about 5 s) before RemoveSMI, then In_interval*100-1 polls,
        /// so In_interval 3 gives 299 polls, about 3 s. Losing isDocking during the first wait
        /// skips RemoveSMI entirely. Both exits clear IsRecoverSMIProcessing.
        /// </summary>
        public virtual void RecoverSMI(int In_interval)
        {
            System.Console.WriteLine("public void RecoverSMI()");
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
            IsRecoverSMIProcessing = false;
            return;
        }
        #endregion

        /// <summary>
        /// Keeps DockIP and the service's ServerIP in step; RebootDockAsync also uses DockIP.
        /// </summary>
        public virtual void SetTargetDock(CWelraRixInfo In_Dock)
        {
            DockIP = In_Dock.Dock_IPv4;
            mUSBservice.ServerIP = DockIP;
        }
        public bool CheckMLHub()
        {
            return mDeviceManage.CheckMLHub();
        }
        /// <summary>
        /// Resets only the reboot and stop flags; the docking and recovery flags keep their values.
        /// </summary>
        public void InitialDock()
        {
            IsReboot = false;
            IsStopLink = false;
        }
    }
}
