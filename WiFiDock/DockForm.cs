/*
 * Runs the dock connection as a polled state machine on one background thread. The window's
 * buttons, SettingForm's calls and power-mode events only enqueue a phase/step pair through
 * Request; each loop pass of StateThreadFun applies at most one queued pair with SetState, then
 * either checks a pending wait deadline or calls the current phase's method once, which does one
 * step and sets the next step. Timed waits are WaitProcess or delay steps driven by waitUntil and
 * waitNext, while retries use Pause, which ends early once a new request is queued. Message boxes
 * are marshalled to the UI thread by ShowMsg, and closing pumps UI messages until the thread has
 * removed the server and ended.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using AlneLia;
using MLDockCtrl;
using MLMsg;
using SyvaVel;
using WelraRix;
using DockState = AlneLia.CStateMachine.DockState;
using StateIdx = AlneLia.CMLUIUX.StateIdx;
using MsgIdx = AlneLia.CMLUIUX.Message_ContentIdx;

namespace WiFiDock
{
    /// <summary>
    /// Main window. It shows the dock's ID, status and signal and runs the dock state machine
    /// (CStateMachine.DockState) on a background thread: each phase is one method with a switch over
    /// its steps. The window, SettingForm and the power events only queue a phase for the thread,
    /// which takes it between two steps. Labels and buttons are set from the thread with
    /// SettingForm.LabelShow and SettingForm.ButtonStatus.
    /// </summary>
    public partial class DockForm : Form
    {
        #region Members
        /// <summary>
        /// Created in the constructor and used from both threads: the state thread drives it step
        /// by step, while SetDockSetting and ApplyDockUISetting reach it from the UI side.
        /// </summary>
        public CMLWiFiDock mWiFiDock;
        /// <summary>
        /// Read from [FormSetting] DockForm_Hide; when true the window hides itself on its first
        /// Shown, and the tray icon takes its place.
        /// </summary>
        public bool LF_Hidden;
        /// <summary>
        /// Setting.ini [Dock] Channels: the channels the dock may be set to.
        /// </summary>
        public string[] m_arrayChannelSetting;
        /// <summary>
        /// The Wi-Fi Direct channel check runs once; SettingForm clears this to run it again.
        /// </summary>
        public bool IsP2PChannelChecked;

        // [Switch] and [DelayTimeoutRetry] values, reloaded by ApplyDockUISetting
        private volatile bool isAutoStart;
        /// <summary>
        /// Count of 10 ms polls given to PollFor, so a value of 300 lets a scan or adapter wait
        /// last about 3 s plus the time spent checking.
        /// </summary>
        private int scanTimeout;        // 10 ms polls
        private int connectTimeout;     // 10 ms polls
        /// <summary>
        /// ServerError allows this many retries of a failing connecting step; the next failure
        /// after them reboots the dock.
        /// </summary>
        private int serverRetry;
        private int rebootWait;         // s
        private int reconnectWait;      // s

        /// <summary>
        /// Created in DockForm_Shown, so it is still null before the window is first shown;
        /// WaitForStateThread and the closing check test for that.
        /// </summary>
        private Thread stateThread;
        /// <summary>
        /// Set only by CloseDock on the state thread; volatile so the main loop and Pause see it on
        /// their next check.
        /// </summary>
        private volatile bool isExit;
        /// <summary>
        /// Volatile because the UI thread reads it in EnterDockStopForUpdate and
        /// ApplyDockUISetting. curSubState, unlike it, is written and read only on the state
        /// thread.
        /// </summary>
        private volatile DockState curState = DockState.launch;
        private DockState curSubState = DockState.launch;
        /// <summary>
        /// Filled from the UI thread and from the SystemEvents handler, emptied only by the state
        /// thread, one entry per loop pass and in order, so each queued pair still gets one step
        /// run before the next pair replaces it.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<DockState, DockState>> requests = new ConcurrentQueue<Tuple<DockState, DockState>>();
        // WaitProcess / delay: where the machine goes when waitUntil has passed
        private DateTime waitUntil;
        /// <summary>
        /// Set only by StartWait and read only while the sub-step is WaitProcess or delay; a
        /// request that replaces the wait leaves it unused.
        /// </summary>
        private Tuple<DockState, DockState> waitNext;
        /// <summary>
        /// Shared by the add_server, check_server and start_server failures, and reset to 0 only in
        /// the joined step, so every join starts with the full serverRetry allowance.
        /// </summary>
        private int serverErrCount;
        /// <summary>
        /// Deadline for the next link check in power_line_detect; set to now on entering working so
        /// the first check runs on the next pass.
        /// </summary>
        private DateTime nextLinkCheck;
        /// <summary>
        /// Made when working starts; StopPingCheck disposes it and sets it back to null.
        /// </summary>
        private CMLPingCheck pingCheck;
        private DockQuality dockQuality = new DockQuality();

        /// <summary>
        /// Adapter index given to SetWiFiAdapter in the SelectNIC step, so the first adapter is the
        /// one used.
        /// </summary>
        private const int NicIdx = 0;
        private const int RetryDelay = 500;            // ms between two scans or server checks
        private const int LinkCheckInterval = 1000;    // ms between two link checks while working
        private const int PingFailThreshold = 30;      // failed pings of one 60-ping window
        private const int RecoverSMIInterval = 2;      // s the SMI stays removed
        /// <summary>
        /// Upper bound on how long the UI thread pumps messages while waiting for the state thread;
        /// after it the caller simply goes on.
        /// </summary>
        private const int UIWaitTimeout = 30000;       // ms the window waits for the state thread
        #endregion

        #region Functions
        public DockForm()
        {
            // The controls must exist before SetupUI sets their texts and ReadSetting fills the
            // fields the check box uses below.
            InitializeComponent();
            SetupUI();
            ReadSetting();
            // Built straight from Setting.ini; the SSID shown in the ID label is this configured
            // one until a join writes the joined SSID.
            mWiFiDock = new CMLWiFiDock(SetupIni.GetIniStr("Dock", "IP"), SetupIni.GetIniStr("Dock", "SSID"),
                                        SetupIni.GetIniBool("Dock", "WiFiDirect"), SetupIni.GetIniInt("SSH", "Timeout"),
                                        SetupIni.GetIniInt("DelayTimeoutRetry", "ProcessTimeout"));
            lb_IDValue.Text = mWiFiDock.GetDockSSID();
            cbox_AutoDisplay.Checked = isAutoStart;
            // Subscribing only after setting Checked keeps that first assignment from writing
            // AutoStart back to Setting.ini.
            cbox_AutoDisplay.CheckedChanged += cbox_AutoDisplay_CheckedChanged;

            // The state thread starts only on Shown, once the window handle exists, which the
            // Invoke calls in ShowMsg and BlockUI need.
            Shown += DockForm_Shown;
            VisibleChanged += DockForm_VisibleChanged;
            FormClosing += DockForm_FormClosing;
            // A static event; DockForm_FormClosing removes this handler again.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        //multple language UI
        private void SetupUI()
        {
            // Row index into the CMLUIUX text tables, each text being looked up as [lang, item].
            int lang = MessageForm.MsgBoxLanguage;
            lb_ID.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.ID];
            lb_Status.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.Status];
            lb_Signal.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.signal];
            btn_Start.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.Start];
            btn_Stop.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.Stop];
            cbox_AutoDisplay.Text = CMLUIUX.arry_DkformUI[lang, (int)CMLUIUX.DkformUI.AutoDisplay];
            lb_StatusValue.Text = CMLUIUX.arry_status[lang, (int)StateIdx.launch];
            menuItem_Setting.Text = CMLUIUX.arry_SettingformUI[lang, (int)CMLUIUX.SettingformUI.Tittle];
            menuItem_Close.Text = CMLUIUX.arry_SettingformUI[lang, (int)CMLUIUX.SettingformUI.Close];
            // Chained assignments give the window and the tray icon the same title and the same
            // icon.
            Text = notifyIcon.Text = Application.ProductName;
            Icon = notifyIcon.Icon = Properties.Resources.Obvivan_logo_256x256;
        }

        private void ReadSetting()
        {
            // Also read by the state thread at each decision point (link_err, ServerError, channel
            // change, resume), so a change applies from the next decision on.
            isAutoStart = SetupIni.GetIniBool("Switch", "AutoStart");
            LF_Hidden = SetupIni.GetIniBool("FormSetting", "DockForm_Hide");
            // Split on commas with empty entries dropped and each entry trimmed: "36, 40,,44"
            // gives {"36","40","44"}; P2PModifyDockChannel matches router channels against these
            // strings exactly.
            m_arrayChannelSetting = SetupIni.GetIniStr("Dock", "Channels").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                                          .Select(ch => ch.Trim()).ToArray();
            // These are reloaded on every ApplyDockUISetting, and a step that reads them later
            // gets the new values.
            scanTimeout = SetupIni.GetIniInt("DelayTimeoutRetry", "ScanTimeout");
            connectTimeout = SetupIni.GetIniInt("DelayTimeoutRetry", "ConnectTimeout");
            serverRetry = SetupIni.GetIniInt("DelayTimeoutRetry", "ServerRetry");
            rebootWait = SetupIni.GetIniInt("DelayTimeoutRetry", "RebootWait");
            reconnectWait = SetupIni.GetIniInt("DelayTimeoutRetry", "Timeout_Reconnect");
        }

        #region ////////////////// members SettingForm calls //////////////////
        /// <summary>
        /// Keeps the user away from this window while a message box is open. Any thread.
        /// </summary>
        public void BlockUI(bool isBlock)
        {
            // When called from the state thread the call is repeated synchronously on the UI
            // thread, so the caller returns only after the window state has changed.
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(BlockUI), isBlock);
                return;
            }
            // Disabling the form disables its child controls; the context menu is shared with the
            // tray icon, which is not a child, so it is disabled on its own.
            Enabled = !isBlock;
            contextMenu.Enabled = !isBlock;
        }

        /// <summary>
        /// Parks the state machine in UpdateSetting (leaving working stops the ping check). The UI
        /// thread waits until the state thread has finished its step, so SettingForm can then
        /// reboot the dock and remove the server alone.
        /// </summary>
        public void EnterDockStopForUpdate()
        {
            Console.WriteLine("[INFO] EnterDockStopForUpdate");
            // UpdateSetting has no phase method, so the machine stays parked there; if it was
            // working, SetState disposes the ping check on the way out.
            Request(DockState.UpdateSetting, DockState.UpdateSetting);
            // The queued request is taken only after the step now running ends, for example a
            // PollFor of up to scanTimeout polls; Pause ends early because the queue is no longer
            // empty. After 30 s, or if the thread has ended, the lines below run anyway.
            WaitForStateThread(() => curState == DockState.UpdateSetting);
            // Both buttons are turned off so neither Start nor Stop can queue a phase while
            // SettingForm works on the dock.
            ShowStatus(StateIdx.updateSetting);
            ShowButtons(false, false);
        }

        /// <summary>
        /// Reloads the settings into the window. After EnterDockStopForUpdate the machine joins
        /// again with AutoStart (AutoReconnect waits RebootWait when SettingForm rebooted the dock)
        /// or stops.
        /// </summary>
        public void ApplyDockUISetting()
        {
            Console.WriteLine("[INFO] ApplyDockUISetting");
            ReadSetting();
            // If the value changed, the CheckedChanged handler writes it back to Setting.ini and
            // logs it.
            cbox_AutoDisplay.Checked = isAutoStart;
            // The SSID may have changed through SetDockSetting while the settings were open.
            SettingForm.LabelShow(lb_IDValue, mWiFiDock.GetDockSSID(), lb_IDValue.ForeColor);
            // Only a machine parked by EnterDockStopForUpdate is restarted; a running one keeps
            // its phase and simply uses the reloaded values.
            if (curState != DockState.UpdateSetting)
                return;
            // AutoReconnect checks mWiFiDock.IsReboot to pick the longer RebootWait or the shorter
            // Timeout_Reconnect.
            if (isAutoStart)
                Request(DockState.AutoReconnect, DockState.AutoReconnect);
            else
                Request(DockState.stop, DockState.stop);
        }

        /// <summary>
        /// Points the dock at In_Dock (SSID and address) and saves its SSID to Setting.ini.
        /// </summary>
        public void SetDockSetting(CWelraRixInfo In_Dock)
        {
            Console.WriteLine("[INFO] SetDockSetting: " + In_Dock.ssid + " at " + In_Dock.Dock_IPv4);
            mWiFiDock.SetTargetDock(In_Dock);
            // Only the SSID is saved to Setting.ini; the address in In_Dock.Dock_IPv4 goes only to
            // mWiFiDock.
            SetupIni.SetIniStr("Dock", "SSID", In_Dock.ssid);
            SettingForm.LabelShow(lb_IDValue, In_Dock.ssid, lb_IDValue.ForeColor);
        }
        #endregion

        #region ////////////////// window events //////////////////
        private void DockForm_Shown(object sender, EventArgs e)
        {
            // Hiding before the thread starts raises VisibleChanged, which shows the tray icon
            // from the start.
            if (LF_Hidden)
                Hide();
            // A background thread does not keep the process alive if the window is gone while the
            // thread is still running, as after the 30 s closing wait runs out.
            stateThread = new Thread(StateThreadFun);
            stateThread.IsBackground = true;
            // The apartment must be set before Start; setting it afterwards is not allowed.
            stateThread.SetApartmentState(ApartmentState.STA);
            stateThread.Start();
        }

        private void DockForm_VisibleChanged(object sender, EventArgs e)
        {
            // The tray icon stands in for the window while it is hidden.
            notifyIcon.Visible = !Visible;
        }

        private void btn_Start_Click(object sender, EventArgs e)
        {
            Console.WriteLine("[INFO] Start button");
            // The state thread itself turns the buttons on and off through ShowButtons; this
            // handler only queues the phase.
            Request(DockState.joining, DockState.checkNIC);
        }

        private void btn_Stop_Click(object sender, EventArgs e)
        {
            Console.WriteLine("[INFO] Stop button");
            // Applies from any phase, including a timed wait, because the queued pair replaces the
            // current one at the top of the next loop pass.
            Request(DockState.stop, DockState.stop);
        }

        private void cbox_AutoDisplay_CheckedChanged(object sender, EventArgs e)
        {
            // Changes the running session too: the state thread reads isAutoStart at its next
            // decision.
            isAutoStart = cbox_AutoDisplay.Checked;
            // Written as "1" or "0", which ReadSetting reads back with GetIniBool on the next
            // reload.
            SetupIni.SetIniStr("Switch", "AutoStart", isAutoStart ? "1" : "0");
            Console.WriteLine("[INFO] AutoStart: " + isAutoStart);
        }

        private void menuItem_Setting_Click(object sender, EventArgs e)
        {
            SettingForm.Show();
        }

        private void menuItem_About_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (AboutForm about = new AboutForm(Application.CompanyName, Application.ProductName, Application.ProductVersion))
            {
                about.ShowDialog();
            }
        }

        private void menuItem_Close_Click(object sender, EventArgs e)
        {
            // Goes through DockForm_FormClosing with CloseReason.UserClosing, so the user is asked
            // before the app closes.
            Close();
        }

        /// <summary>
        /// The user is asked first (msg 34); then the state thread removes the server and ends.
        /// </summary>
        private void DockForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes made by the user are confirmed; other reasons, such as a system
            // shutdown, go straight to stopping the state thread.
            if (e.CloseReason == CloseReason.UserClosing
                && ShowMsg(MsgIdx.CloseApp_confirm, Application.ProductName) == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            // CloseDock removes the server and sets isExit, and the loop ends after that pass's
            // sleep.
            Request(DockState.close, DockState.close);
            // Returns when the thread has ended, was never started, or after UIWaitTimeout.
            WaitForStateThread(() => stateThread == null || !stateThread.IsAlive);
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            // Hiding it here takes the icon out of the notification area as the window goes away.
            notifyIcon.Visible = false;
        }

        /// <summary>
        /// Suspend stops the dock (Resume_DockStop), Resume starts it again (Resume_DockStart).
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            Console.WriteLine("[INFO] PowerModeChanged: " + e.Mode);
            // Both modes use the Suspend phase and differ only in the step; any other mode is
            // ignored.
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    // Resume_DockStop removes the server and parks in Wait_Resume until the Resume
                    // request replaces it.
                    Request(DockState.Suspend, DockState.Resume_DockStop);
                    break;
                case PowerModes.Resume:
                    Request(DockState.Suspend, DockState.Resume_DockStart);
                    break;
            }
        }
        #endregion

        #region ////////////////// state machine //////////////////
        private void Request(DockState In_State, DockState In_SubState)
        {
            // Callable from any thread because it only enqueues; nothing changes until the state
            // thread dequeues the pair.
            requests.Enqueue(Tuple.Create(In_State, In_SubState));
        }

        private void SetState(DockState In_State, DockState In_SubState)
        {
            // Re-applying the current pair is a no-op, so it neither logs nor stops the ping
            // check.
            if (In_State == curState && In_SubState == curSubState)
                return;
            Console.WriteLine("[INFO] DockState: " + curState + "/" + curSubState + " -> " + In_State + "/" + In_SubState);
            // Every exit from working, whether to link_err's successor, stop, Suspend,
            // UpdateSetting, close or idle after an exception, disposes the ping check; the
            // working step builds a new one on re-entry.
            if (curState == DockState.working && In_State != DockState.working)
                StopPingCheck();
            curState = In_State;
            curSubState = In_SubState;
        }

        /// <summary>
        /// Enters In_State/In_WaitStep (WaitProcess or delay) for In_ms, then goes to In_Next.
        /// </summary>
        private void StartWait(DockState In_State, DockState In_WaitStep, int In_ms, DockState In_Next, DockState In_NextSub)
        {
            // Measured on the clock, so a 30000 ms wait ends on the first loop pass at least 30 s
            // after this call.
            waitUntil = DateTime.Now.AddMilliseconds(In_ms);
            waitNext = Tuple.Create(In_Next, In_NextSub);
            // The deadline and the next pair are stored before the state changes, so the first
            // pass that sees the wait step already has valid values.
            SetState(In_State, In_WaitStep);
        }

        private void StateThreadFun()
        {
            Console.WriteLine("[INFO] Dock state thread started");
            while (!isExit)
            {
                Tuple<DockState, DockState> request;
                // A dequeued pair replaces whatever runs now, a wait included; a replaced wait is
                // never resumed.
                if (requests.TryDequeue(out request))
                    SetState(request.Item1, request.Item2);
                try
                {
                    // During a wait no phase method runs; the deadline is only compared, and a
                    // queued request can still cut the wait short.
                    if (curSubState == DockState.WaitProcess || curSubState == DockState.delay)
                    {
                        if (DateTime.Now >= waitUntil)
                            SetState(waitNext.Item1, waitNext.Item2);
                    }
                    else
                    {
                        switch (curState)
                        {
                            case DockState.launch: Launch(); break;
                            case DockState.joining: Joining(); break;
                            case DockState.connecting: Connecting(); break;
                            case DockState.CheckImgQuality: CheckImgQuality(); break;
                            case DockState.working: Working(); break;
                            case DockState.AutoReconnect: AutoReconnect(); break;
                            case DockState.stop: Stop(); break;
                            case DockState.Suspend: Suspend(); break;
                            case DockState.close: CloseDock(); break;
                            // Any phase without a case also lands here and does nothing until a
                            // request arrives.
                            default: break;     // idle, UpdateSetting: wait for a request
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown in a step ends it: the machine goes idle with the error
                    // status and the Start button enabled, and the step is not tried again.
                    Console.WriteLine("[ERR] DockState " + curState + "/" + curSubState + ": " + ex);
                    GoIdle(StateIdx.error);
                }
                // Steps that loop on their own, such as PollFor and Pause, use the same 10 ms
                // period.
                Thread.Sleep(10);
            }
            Console.WriteLine("[INFO] Dock state thread ended");
        }

        /// <summary>
        /// Runs a single time, since it always leaves launch for joining or idle.
        /// </summary>
        private void Launch()
        {
            ShowStatus(StateIdx.launch);
            mWiFiDock.mMLMSSrvClient.CheckNicPowerConfig();
            if (isAutoStart)
                SetState(DockState.joining, DockState.checkNIC);
            else
                GoIdle(StateIdx.ready);
        }

        private void GoIdle(StateIdx In_Status)
        {
            // Idle has no phase method, so nothing runs until a Start, Stop, power or settings
            // request arrives; Start is enabled and Stop disabled.
            SetState(DockState.idle, DockState.idle);
            ShowStatus(In_Status);
            ShowButtons(true, false);
        }

        private void Joining()
        {
            switch (curSubState)
            {
                case DockState.checkNIC:
                    ShowStatus(StateIdx.joining);
                    ShowButtons(false, true);
                    mWiFiDock.InitialDock();
                    // CWiFiInfo enumerates the adapters asynchronously.
                    if (PollFor(() => mWiFiDock.wfdConnector.wifiInfo.GetWiFiNicCount() > 0
                                      && mWiFiDock.wfdConnector.GetWiFiInfCount() > 0, scanTimeout))
                        SetState(DockState.joining, DockState.SelectNIC);
                    else
                        NoAdapter();
                    break;
                case DockState.SelectNIC:
                    if (!mWiFiDock.SetWiFiAdapter(NicIdx))
                        NoAdapter();
                    else
                        SetState(DockState.joining, mWiFiDock.EnableWiFiDirect ? DockState.p2p_scan : DockState.scan);
                    break;
                case DockState.scan:
                    ScanWiFi();
                    CWelraRixInfo apDock = mWiFiDock.SelectDockSSIDFromWiFiAvailableNetwork();
                    // A found network whose SSID passes IsDockSSID becomes the target, with the
                    // configured dock address attached.
                    if (apDock.ssid != null && mWiFiDock.IsDockSSID(apDock.ssid))
                    {
                        apDock.Dock_IPv4 = mWiFiDock.DockIP;
                        mWiFiDock.SetTargetDock(apDock);
                    }
                    if (mWiFiDock.IsFindTargetAviableNetwork())
                        SetState(DockState.joining, DockState.accociate);
                    else
                        Pause(RetryDelay);
                    break;
                case DockState.accociate:
                    if (mWiFiDock.ConnectToTargetAP(connectTimeout))
                        SetState(DockState.joining, DockState.checkChannel);
                    else
                        SetState(DockState.joining, DockState.scan);
                    break;
                case DockState.checkChannel:
                    mWiFiDock.GetLinkedNetworkAP();
                    // Types 1 and 2 and type 3 each show a notice; any other value shows nothing.
                    // In every case the join goes on, since ShowMsg only blocks this thread until
                    // the box is closed.
                    switch (mWiFiDock.CheckLinkedAP_PhyType())
                    {
                        case 1:
                        case 2:
                            ShowMsg(MsgIdx.CheckLinkedAP_PhyType_80211n);
                            break;
                        case 3:
                            ShowMsg(MsgIdx.CheckLinkedAP_PhyType_speed300);
                            break;
                    }
                    SetState(DockState.joining, DockState.joined);
                    break;
                case DockState.p2p_scan:
                    // Any result other than scan_done keeps the step p2p_scan, so the scan is
                    // asked for again after the pause.
                    if (mWiFiDock.WiFiDirectScan(scanTimeout) != CWFDConnector.WiFiStatus.scan_done)
                    {
                        Pause(RetryDelay);      // the watcher still runs
                        break;
                    }
                    mWiFiDock.EnumerateP2PDevice();
                    CWelraRixInfo p2pDock = mWiFiDock.SelectDockSSIDFromWiFiP2PAvailableNetwork();
                    // A found device flagged as a dock becomes the target, with the configured
                    // dock address attached.
                    if (p2pDock.IsDock)
                    {
                        p2pDock.Dock_IPv4 = mWiFiDock.DockIP;
                        mWiFiDock.SetTargetDock(p2pDock);
                    }
                    if (mWiFiDock.IsFindTargetWiFiDirectDevice())
                        SetState(DockState.joining, DockState.p2p_associate);
                    else
                    {
                        // The scan is reset before retrying so the next pass starts a new one.
                        mWiFiDock.ResetP2PScan();
                        Pause(RetryDelay);
                    }
                    break;
                case DockState.p2p_associate:
                    P2PAssociate();
                    break;
                case DockState.p2p_checkChannel:
                    P2PCheckChannel();
                    break;
                case DockState.p2p_modifyDockChannel:
                    P2PModifyDockChannel();
                    break;
                case DockState.joined:
                    mWiFiDock.SettingFormdocksetting = new CWelraRixInfo { ssid = mWiFiDock.GetDockSSID(), Dock_IPv4 = mWiFiDock.DockIP };
                    Console.WriteLine("[INFO] Joined " + mWiFiDock.GetDockSSID() + " at " + mWiFiDock.DockIP);
                    SettingForm.LabelShow(lb_IDValue, mWiFiDock.GetDockSSID(), lb_IDValue.ForeColor);
                    // Resetting here gives the connecting steps their full retry allowance for
                    // this join.
                    serverErrCount = 0;
                    // The joined step itself is passed just once per join; it records the SSID and
                    // address, then hands over to the server steps.
                    SetState(DockState.connecting, DockState.add_server);
                    break;
            }
        }

        private void NoAdapter()
        {
            // The user sees the message first; then the machine idles with the error status and
            // Start enabled.
            ShowMsg(MsgIdx.joining_checkNIC_NoAdapter);
            GoIdle(StateIdx.error);
        }

        /// <summary>
        /// The pairing tells the dock's address (wfdConnector.DockIP). When the dock was checked at
        /// another address, the check is made again at the paired one.
        /// </summary>
        private void P2PAssociate()
        {
            CWFDConnector.WiFiStatus result = mWiFiDock.ConnectToP2PTarget(connectTimeout);
            CWFDConnector wfd = mWiFiDock.wfdConnector;
            // A second attempt runs only when the first neither succeeded nor timed out, the
            // pairing itself reported associated, and the connector learned a non-empty address
            // other than the current one. For example, with address A configured and B learned
            // from the pairing, the target moves to B, and the second attempt's result is the one
            // used.
            if (result != CWFDConnector.WiFiStatus.sucess && result != CWFDConnector.WiFiStatus.timeout
                && wfd.P2PAccociateResult == CWFDConnector.WiFiStatus.assocaited && wfd.DockIP != "" && wfd.DockIP != mWiFiDock.DockIP)
            {
                Console.WriteLine("[INFO] p2p_associate: dock address from the pairing " + wfd.DockIP);
                mWiFiDock.P2PTargetDevice.Dock_IPv4 = wfd.DockIP;
                mWiFiDock.SetTargetDock(mWiFiDock.P2PTargetDevice);
                result = mWiFiDock.ConnectToP2PTarget(connectTimeout);
            }
            switch (result)
            {
                case CWFDConnector.WiFiStatus.sucess:
                    SetState(DockState.joining, DockState.p2p_checkChannel);
                    break;
                case CWFDConnector.WiFiStatus.timeout:
                    // The step stays p2p_associate, so the next pass calls this method again;
                    // timeouts are not counted.
                    break;      // the association still runs: wait on it again
                case CWFDConnector.WiFiStatus.MACConflict:
                    ShowMsg(MsgIdx.joining_p2p_associate_MAC);
                    // The connector's error handling runs before the machine idles with the error
                    // status.
                    mWiFiDock.p2pConnectErrorHandle();
                    GoIdle(StateIdx.error);
                    break;
                default:
                    ShowMsg(MsgIdx.joining_p2p_associate_Fail, mWiFiDock.GetDockSSID());
                    mWiFiDock.p2pConnectErrorHandle();
                    GoIdle(StateIdx.error);
                    break;
            }
        }

        /// <summary>
        /// Once per session: a router link on another channel than the dock's leads to
        /// p2p_modifyDockChannel. Then the Wi-Fi Direct link speed (kept by the connector on the
        /// paired device) is checked.
        /// </summary>
        private void P2PCheckChannel()
        {
            if (!IsP2PChannelChecked)
            {
                // The flag is set before the comparison, so later joins skip the check even when
                // the channels matched or no router link existed, until SettingForm clears it.
                IsP2PChannelChecked = true;
                if (mWiFiDock.IsWiFiLinked(mWiFiDock.mNicIdx))
                {
                    string routerCh = mWiFiDock.GetLinkedAPCh();
                    // The dock's channel comes from its current frequency, asked for at DockIP,
                    // and is compared with the router's as a string.
                    string dockCh = CWelraRixInfo.GetChByFreq(CDockInfo.GetCurFreq(mWiFiDock.DockIP));
                    Console.WriteLine("[INFO] p2p_checkChannel: router channel " + routerCh + ", dock channel " + dockCh);
                    if (routerCh != dockCh)
                    {
                        SetState(DockState.joining, DockState.p2p_modifyDockChannel);
                        return;
                    }
                }
            }
            mWiFiDock.LinkedAPNetwork = mWiFiDock.P2PTargetDevice;
            // A slow link only produces a notice; the join goes on to joined either way.
            if (!mWiFiDock.CheckLinkedP2PSpeed())
                ShowMsg(MsgIdx.CheckLinkedP2PSpeed_speed300);
            SetState(DockState.joining, DockState.joined);
        }

        private void P2PModifyDockChannel()
        {
            string routerCh = mWiFiDock.GetLinkedAPCh();
            // The router's channel must be one of the configured channel strings exactly;
            // otherwise the dock keeps its channel and the join goes on after a notice.
            if (!m_arrayChannelSetting.Contains(routerCh))
            {
                ShowMsg(MsgIdx.joining_p2pcheckCh_UpdateCH_APnotSupport, mWiFiDock.GetDockSSID());
                SetState(DockState.joining, DockState.joined);
                return;
            }
            // If setting the channel fails, the join goes on with the old channel.
            if (!mWiFiDock.SetDockChannel(routerCh))
            {
                ShowMsg(MsgIdx.SetDockChannel_failed);
                SetState(DockState.joining, DockState.joined);
                return;
            }
            // After a channel change the dock reboots, so the server is removed instead of going
            // on to joined; AutoReconnect then waits RebootWait when IsReboot is set.
            mWiFiDock.RebootDockAsync();
            mWiFiDock.RemoveServer();
            ShowMsg(MsgIdx.joining_p2pcheckCh_UpdateCH_Success);
            if (isAutoStart)
            {
                ShowMsg(MsgIdx.joining_p2pcheckCh_UpdateCH_AutoRe);
                SetState(DockState.AutoReconnect, DockState.AutoReconnect);
            }
            else
            {
                ShowMsg(MsgIdx.joining_p2pcheckCh_UpdateCH_NoAutoRe);
                GoIdle(StateIdx.ready);
            }
        }

        private void Connecting()
        {
            switch (curSubState)
            {
                case DockState.add_server:
                    ShowStatus(StateIdx.connecting);
                    // A checkPing status means the ping-time check still runs, so the step is
                    // retried without counting toward ServerError; any other failure is counted.
                    if (mWiFiDock.AddServer())
                        SetState(DockState.connecting, DockState.check_server);
                    else if (mWiFiDock.status == CUSBServerInfo.USBServiceStatus.checkPing)
                        Pause(RetryDelay);      // the ping-time check still runs
                    else
                        ServerError();
                    break;
                case DockState.check_server:
                    // DeviceBusy stops the join, ClientCrash fails it at once, the four ready
                    // statuses go on to start the server, and any other status counts as a server
                    // error.
                    CUSBServerInfo.USBServiceStatus status = mWiFiDock.GetUSBServiceSerStatus(false);
                    switch (status)
                    {
                        case CUSBServerInfo.USBServiceStatus.DeviceBusy:
                            SetState(DockState.connecting, DockState.dock_busy);
                            break;
                        case CUSBServerInfo.USBServiceStatus.ClientCrash:
                            ShowMsg(MsgIdx.connecting_check_server_ClientCrash);
                            mWiFiDock.RemoveServer();
                            GoIdle(StateIdx.error);
                            break;
                        case CUSBServerInfo.USBServiceStatus.DeviceShared:
                        case CUSBServerInfo.USBServiceStatus.DeviceConnected:
                        case CUSBServerInfo.USBServiceStatus.ServerReady:
                        case CUSBServerInfo.USBServiceStatus.SrvConnected:
                            SetState(DockState.connecting, DockState.start_server);
                            break;
                        default:
                            ServerError();
                            break;
                    }
                    break;
                case DockState.dock_busy:
                    // A busy dock ends in idle with the busy status, shown in the warning colour,
                    // and not in the error state.
                    ShowStatus(StateIdx.busy);
                    ShowMsg(MsgIdx.stop_dock_busy, mWiFiDock.GetDockSSID());
                    mWiFiDock.RemoveServer();
                    GoIdle(StateIdx.busy);
                    break;
                case DockState.start_server:
                    if (mWiFiDock.StartServer())
                        SetState(DockState.connecting, DockState.server_connected);
                    else
                        ServerError();
                    break;
                case DockState.server_connected:
                    // A missing virtual hub is not retried: the hub is reset, the server removed
                    // and the machine idles with the error status.
                    if (!mWiFiDock.CheckMLHub())
                    {
                        ShowMsg(MsgIdx.connecting_server_connected_VirtualHubfail);
                        mWiFiDock.mMLMSSrvClient.ResetVirtualHub();
                        mWiFiDock.RemoveServer();
                        GoIdle(StateIdx.error);
                        break;
                    }
                    mWiFiDock.mMLMSSrvClient.SetSM768MicDisabled();
                    SetState(DockState.CheckImgQuality, DockState.CheckImgQuality);
                    break;
            }
        }

        /// <summary>
        /// The current step is tried again up to ServerRetry times; past that the dock is rebooted
        /// (msg 33) and, with AutoStart, joined again after RebootWait.
        /// </summary>
        private void ServerError()
        {
            // The step is left unchanged, so it repeats after the pause. With ServerRetry 3,
            // failures 1 to 3 retry and the fourth reboots the dock; the count spans all
            // connecting steps, so two add_server and two start_server failures also reach four.
            // With ServerRetry 0 the first failure reboots.
            if (++serverErrCount <= serverRetry)
            {
                Console.WriteLine("[WARN] " + curSubState + " failed, retry " + serverErrCount + "/" + serverRetry);
                Pause(RetryDelay);
                return;
            }
            ShowMsg(MsgIdx.ServerErr_RebootDock);
            // AutoReconnect then reads IsReboot to wait RebootWait before joining again.
            mWiFiDock.RebootDockAsync();
            mWiFiDock.RemoveServer();
            if (isAutoStart)
                SetState(DockState.AutoReconnect, DockState.AutoReconnect);
            else
                GoIdle(StateIdx.error);
        }

        /// <summary>
        /// The service's SM768 quality must match [SMI] QualityCur; a new block is sent and the
        /// SMI is recovered (removed and joined again) for it to take effect.
        /// </summary>
        private void CheckImgQuality()
        {
            switch (curSubState)
            {
                case DockState.CheckImgQuality:
                    // The service's current block is read first and compared with the quality from
                    // [SMI] QualityCur; equal values go straight to working.
                    CSM768Quality quality = mWiFiDock.mMLMSSrvClient.GetSMI768Quality();
                    dockQuality.getSMI_QualityCur();
                    if (quality.ReEncodeQulity == dockQuality.SMI_QualityCur)
                    {
                        SetState(DockState.working, DockState.working);
                        break;
                    }
                    Console.WriteLine("[INFO] CheckImgQuality: service " + quality.ReEncodeQulity + ", setting " + dockQuality.SMI_QualityCur);
                    // The read block is changed only in its re-encode quality and then sent back,
                    // so its other fields keep the service's values.
                    quality.ReEncodeQulity = dockQuality.SMI_QualityCur;
                    dockQuality.CheckImgQuality_tmp(quality);
                    mWiFiDock.mMLMSSrvClient.SetSMI768Quality(quality);
                    // The recovery runs on its own thread; the DeviceRecover step polls
                    // IsRecoverSMIProcessing on each pass until it is done.
                    mWiFiDock.StartThread_RecoverSMI(RecoverSMIInterval);
                    SetState(DockState.CheckImgQuality, DockState.DeviceRecover);
                    break;
                case DockState.DeviceRecover:
                    if (!mWiFiDock.IsRecoverSMIProcessing)
                        SetState(DockState.joining, DockState.checkNIC);
                    break;
            }
        }

        private void Working()
        {
            switch (curSubState)
            {
                case DockState.working:
                    SettingForm.LabelShow(lb_IDValue, mWiFiDock.GetDockSSID(), lb_IDValue.ForeColor);
                    ShowStatus(StateIdx.working);
                    ShowButtons(false, true);
                    // A new ping check is made on each entry to working, aimed at the current dock
                    // address.
                    pingCheck = new CMLPingCheck(mWiFiDock.DockIP);
                    pingCheck.StartPing();
                    nextLinkCheck = DateTime.Now;
                    // From here on power_line_detect repeats each pass, doing real work only when
                    // nextLinkCheck is due.
                    SetState(DockState.working, DockState.power_line_detect);
                    break;
                case DockState.power_line_detect:
                    if (DateTime.Now < nextLinkCheck)
                        break;
                    // The next check is due 1 s after this one starts; a check that takes longer,
                    // for example through a slow scan, makes the next one due at once.
                    nextLinkCheck = DateTime.Now.AddMilliseconds(LinkCheckInterval);
                    if (!CheckLinkTimerFun())
                    {
                        SetState(DockState.working, DockState.link_err);
                        break;
                    }
                    // On battery the status shows no_power_line in the warning colour, otherwise
                    // working.
                    ShowStatus(IsOnBattery() ? StateIdx.no_power_line : StateIdx.working);
                    break;
                case DockState.link_err:
                    ShowStatus(StateIdx.link_err);
                    // The phase is still working here, so SetState has not disposed the ping check
                    // yet.
                    StopPingCheck();
                    mWiFiDock.RemoveServer();
                    if (isAutoStart)
                    {
                        ShowMsg(MsgIdx.CheckLinkTimerFun_AutoRe);
                        SetState(DockState.AutoReconnect, DockState.AutoReconnect);
                    }
                    else
                    {
                        ShowMsg(MsgIdx.CheckLinkTimerFun_NotAutoRe);
                        GoIdle(StateIdx.link_err);
                    }
                    break;
            }
        }

        /// <summary>
        /// One link-check tick: the radio link (Wi-Fi Direct or AP) and the pings to the dock; the
        /// signal is refreshed from a new scan. False when the link is lost.
        /// </summary>
        private bool CheckLinkTimerFun()
        {
            // The radio link is checked on the path chosen when joining: the Wi-Fi Direct link or
            // the association with the dock's access point.
            bool isLinked = mWiFiDock.EnableWiFiDirect ? mWiFiDock.IsP2PLinked() : mWiFiDock.IsLinkedToTargetDockAP();
            bool isPingLost = pingCheck.IsPingDisconnected(PingFailThreshold);
            // A scan runs on every tick so the signal value comes from fresh results.
            ScanWiFi();
            int rssi = mWiFiDock.GetRFLinkStatusFromScanResult().rssi;
            // An RSSI of -99 is shown as the status table's RSSI text; any other value is shown as
            // a number, for example "-62 dBm".
            SettingForm.LabelShow(lb_SignalValue, rssi == -99 ? CMLUIUX.arry_status[MessageForm.MsgBoxLanguage, (int)StateIdx.RSSI] : rssi + " dBm",
                                  lb_SignalValue.ForeColor);
            // Both must hold: a radio link with too many failed pings counts as lost, and so does
            // good ping with no radio link.
            if (isLinked && !isPingLost)
                return true;
            Console.WriteLine("[WARN] CheckLinkTimerFun: link lost (linked " + isLinked + ", ping lost " + isPingLost + ")");
            return false;
        }

        /// <summary>
        /// Waits before joining again: RebootWait when the dock was rebooted, else Timeout_Reconnect.
        /// </summary>
        private void AutoReconnect()
        {
            bool isReboot = mWiFiDock.IsReboot;
            // Both values are seconds: with reconnectWait 10 the wait is 10000 ms, after which the
            // machine joins again from checkNIC.
            int waitSec = isReboot ? rebootWait : reconnectWait;
            Console.WriteLine("[INFO] AutoReconnect in " + waitSec + " s" + (isReboot ? " (dock reboots)" : ""));
            // The two steps differ only in name and log; both end at waitUntil, unless a request
            // replaces them.
            StartWait(DockState.AutoReconnect, isReboot ? DockState.WaitProcess : DockState.delay, waitSec * 1000,
                      DockState.joining, DockState.checkNIC);
        }

        private void Stop()
        {
            // Also reached from idle or any wait by the Stop button, so it always removes the
            // server before idling with the ready status.
            mWiFiDock.RemoveServer();
            SettingForm.LabelShow(lb_SignalValue, "-", lb_SignalValue.ForeColor);
            GoIdle(StateIdx.ready);
        }

        private void Suspend()
        {
            switch (curSubState)
            {
                // Entered on suspend: both buttons are disabled so no Start or Stop can follow
                // until the Resume request arrives.
                case DockState.Resume_DockStop:
                    ShowStatus(StateIdx.resume);
                    ShowButtons(false, false);
                    mWiFiDock.RemoveServer();
                    SetState(DockState.Suspend, DockState.Wait_Resume);
                    break;
                case DockState.Wait_Resume:
                    // Does nothing on purpose; only the Resume request, or any other request,
                    // moves the machine on.
                    break;
                case DockState.Resume_DockStart:
                    ShowStatus(StateIdx.resume);
                    // The notice is shown before the hub check and blocks this thread until it is
                    // closed.
                    ShowMsg(MsgIdx.Suspend_Resume_DockStop_isPowerResume);
                    if (!mWiFiDock.CheckMLHub())
                    {
                        ShowMsg(MsgIdx.Suspend_Resume_DockStart_VirtualHubfail);
                        mWiFiDock.mMLMSSrvClient.ResetVirtualHub();
                        // The hub is reset once and checked again; a second failure ends in idle
                        // with the error status.
                        if (!mWiFiDock.CheckMLHub())
                        {
                            ShowMsg(MsgIdx.Hibernate_Sleep_issues);
                            GoIdle(StateIdx.error);
                            break;
                        }
                    }
                    if (isAutoStart)
                        SetState(DockState.joining, DockState.checkNIC);
                    else
                        GoIdle(StateIdx.ready);
                    break;
            }
        }

        private void CloseDock()
        {
            mWiFiDock.RemoveServer();
            // No later request is processed: the loop ends after this pass's sleep.
            isExit = true;
        }
        #endregion

        #region ////////////////// helpers //////////////////
        /// <summary>
        /// DoWiFiScan is async void: wait until it is done (up to ScanTimeout polls).
        /// </summary>
        private void ScanWiFi()
        {
            CWiFiInfo wifiInfo = mWiFiDock.wfdConnector.wifiInfo;
            wifiInfo.DoWiFiScan();
            // When isScanning is still true after scanTimeout polls, the caller goes on with
            // whatever results exist.
            PollFor(() => !wifiInfo.isScanning, scanTimeout);
        }

        private static bool IsOnBattery()
        {
            try
            {
                // Only Offline counts as battery; Online and Unknown do not.
                return SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline;
            }
            catch (NotImplementedException)
            {
                return false;       // Mono's X11 driver has no power status
            }
        }

        private static bool PollFor(Func<bool> In_Condition, int In_Polls)
        {
            // The condition is checked before each sleep: a true first check returns at once, and
            // In_Polls 2 gives up to 3 checks with 2 sleeps of 10 ms; 0 or less gives a single
            // check.
            while (!In_Condition())
            {
                if (In_Polls-- <= 0)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Sleeps In_ms, or less when the window asked for another phase.
        /// </summary>
        private void Pause(int In_ms)
        {
            DateTime until = DateTime.Now.AddMilliseconds(In_ms);
            // A queued request ends the pause within about 10 ms, and the loop then applies it;
            // for example, Stop pressed 100 ms into a 500 ms retry pause takes effect almost at
            // once.
            while (DateTime.Now < until && requests.IsEmpty && !isExit)
                Thread.Sleep(10);
        }

        /// <summary>
        /// UI thread: keeps the window's messages flowing (the state thread updates its labels)
        /// until In_Done holds.
        /// </summary>
        private void WaitForStateThread(Func<bool> In_Done)
        {
            DateTime until = DateTime.Now.AddMilliseconds(UIWaitTimeout);
            // Stops when In_Done holds, when the thread is null or has ended, or after
            // UIWaitTimeout.
            while (!In_Done() && stateThread != null && stateThread.IsAlive && DateTime.Now < until)
            {
                // The state thread's Invoke calls, such as ShowMsg and BlockUI, run only while
                // this thread handles messages; without them the state thread would block in its
                // step and never reach the awaited state.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private void StopPingCheck()
        {
            // The null check lets both link_err and a later SetState leaving working call this
            // without disposing twice.
            if (pingCheck == null)
                return;
            pingCheck.Dispose();
            pingCheck = null;
        }

        private void ShowStatus(StateIdx In_Status)
        {
            CMLUIUX.StateColorIdx color;
            // Working uses the success colour; no_power_line and busy the warning colour; link_err
            // and error the error colour; every other status, such as launch, joining, ready or
            // resume, the processing colour.
            switch (In_Status)
            {
                case StateIdx.working: color = CMLUIUX.StateColorIdx.Sucess; break;
                case StateIdx.no_power_line:
                case StateIdx.busy: color = CMLUIUX.StateColorIdx.Warning; break;
                case StateIdx.link_err:
                case StateIdx.error: color = CMLUIUX.StateColorIdx.Error; break;
                default: color = CMLUIUX.StateColorIdx.Processing; break;
            }
            // The colour table is indexed by the same colour index chosen above, and the text
            // table by the UI language and the status.
            SettingForm.LabelShow(lb_StatusValue, CMLUIUX.arry_status[MessageForm.MsgBoxLanguage, (int)In_Status], CMLUIUX.array_status_color[(int)color]);
        }

        private void ShowButtons(bool In_Start, bool In_Stop)
        {
            // Both buttons are set on every call, so callers always state the pair.
            SettingForm.ButtonStatus(btn_Start, In_Start);
            SettingForm.ButtonStatus(btn_Stop, In_Stop);
        }

        /// <summary>
        /// Shows CMLUIUX.mMsgBoxStr[In_Idx] in the UI language: every body row, with In_Between
        /// put between the first two rows. The window is blocked while it is open. The box is shown
        /// on the UI thread: a form made on the state thread would leave a WinForms
        /// SynchronizationContext there, and the awaits of CWiFiInfo would then wait for a message
        /// loop that thread never runs.
        /// </summary>
        private DialogResult ShowMsg(MsgIdx In_Idx, string In_Between = "")
        {
            if (InvokeRequired)
                return (DialogResult)Invoke(new Func<MsgIdx, string, DialogResult>(ShowMsg), In_Idx, In_Between);
            CMsgBoxContent msg = CMLUIUX.mMsgBoxStr[(int)In_Idx];
            int lang = MessageForm.MsgBoxLanguage;
            // Rows are joined with no separator, and In_Between goes before row 1: rows
            // "A","B","C" with "X" give "AXBC". A message with a single row drops In_Between.
            string text = "";
            for (int row = 0; row < msg.Context.GetLength(0); row++)
                text += (row == 1 ? In_Between : "") + msg.Context[row, lang];
            Console.WriteLine("[INFO] Message " + (int)In_Idx + " " + In_Idx);
            // The window stays blocked for as long as the modal box is open and is enabled again
            // when it returns.
            BlockUI(true);
            DialogResult result = MessageForm.Show(msg.Title[lang], text, msg.CMsgBoxType);
            BlockUI(false);
            return result;
        }
        #endregion
        #endregion
    }
}
