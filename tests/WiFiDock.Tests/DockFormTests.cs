/*
 * Runs the whole DockForm window through its state machine against the radio file, the dock over
 * SSH, the USB-sharing program and the MLMS service. Start writes the dock state, the radio file
 * and a Setting.ini made from the app's own Setting resource plus overrides, then runs the form on
 * its own STA thread. Console output goes into one synchronized writer, and Expect scans it
 * forward from its last match, so expected lines must be listed in log order. A background thread
 * confirms every MessageForm and records its title and text for Shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlneLia;
using Microsoft.Win32;
using MLMSIIni;
using Xunit;

namespace WiFiDock.Tests
{
    /// <summary>
    /// DockForm's state machine on the stand-ins (radio file, dock over SSH, USB-sharing program, MLMS
    /// service). The window runs on a UI thread of its own; a test follows the machine through its log
    /// ("DockState: a -> b") while a helper thread answers every MessageForm with its OK button.
    /// </summary>
    public class DockFormTests : IDisposable
    {
        /// <summary>
        /// These match the dock state that Start writes, so the records in Radio describe the dock
        /// the form looks for.
        /// </summary>
        const string Ssid = "DIRECT-Dock0001", Mac = "72:b3:d5:00:00:01", Ip = "127.0.0.1";
        const string Ap = "network name=" + Ssid + ";mac=" + Mac + ";khz=5745000;rssi=-45;phy=Vht;bars=4;direct=1;password=00000000;mbps=866";
        /// <summary>
        /// Radio lists the adapter, the dock both as an access point and as a Wi-Fi Direct device,
        /// the address the pairing reports, and hub 1. Tests vary the environment by dropping or
        /// replacing lines.
        /// </summary>
        static readonly string[] Radio = { "adapter id=6f0c2a3e-1111-2222-3333-444455556666;name=Wi-Fi", Ap,
                                           "device name=" + Ssid + ";mac=" + Mac + ";pin=00000000;mbps=866", "dockip " + Ip, "hub 1" };

        readonly TextWriter stdout = Console.Out;
        readonly StringWriter log = new StringWriter();
        readonly TextWriter sync;
        /// <summary>
        /// xUnit builds this class once per test, and field initializers run before the constructor
        /// body, so each test gets its own MLMS service run that is ready before anything else
        /// starts.
        /// </summary>
        readonly MlmsStandIn mlms = MlmsStandIn.Start();
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Read in a loop by the answering thread and set by Dispose on the test thread, so the
        /// flag is volatile.
        /// </summary>
        volatile bool done;
        /// <summary>
        /// Offset in the captured log just past the last Expect match; later searches start here.
        /// </summary>
        int seen;
        DockForm form;
        Thread ui;

        public DockFormTests()
        {
            // Console output from every thread goes through this one writer, and Expect locks it
            // while taking a snapshot.
            Console.SetOut(sync = TextWriter.Synchronized(log));
            // Every test starts with one USB device in the sharing program's state; tests that
            // need busy or delay add those keys with Set.
            UsbStandIn.Write("device=1-1|046d|c31c|USB Keyboard");
            // Checks for open boxes every 100 ms until Dispose sets done. As a background thread
            // it cannot keep the test process alive.
            new Thread(() => { while (!done) { Answer(); Thread.Sleep(100); } }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Close is posted to the UI thread, and the box it raises still needs the answering
            // thread, so done is set only after the UI thread has ended.
            if (form != null)
                form.BeginInvoke((Action)form.Close);   // msg 34 is answered OK
            // Waits at most 30 s; ui is null when Start did not get as far as creating the thread.
            ui?.Join(30000);
            done = true;
            mlms.Dispose();
            Console.SetOut(stdout);
            // Appends, so the logs of every test in a run are kept together in one file.
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "wifidock-dockform-tests.log"), log.ToString());
        }

        /// <summary>
        /// The dock stand-in and Setting.ini (dock stand-in, small timeouts, AutoStart) plus keys; then the window.
        /// </summary>
        void Start(string[] radio, params (string, string, string)[] keys)
        {
            // RadioEnv.Write runs first, as an argument, so DockStandIn.Write can then open the
            // new radio file to the dock account.
            DockStandIn.Write(Ssid, "5745", Mac, RadioEnv.Write(radio));
            // Defaults: the dock at Ip over SSH on port 2222, no ping check, start on launch, and
            // short scan, connect, removal and reboot delays. A test's keys are appended and set
            // later, so they override these.
            var all = new List<(string, string, string)> { ("Dock", "IP", Ip), ("SSH", "Port", "2222"), ("SSH", "User", "wifidock"),
                ("SSH", "Password", "wifidock"), ("SSH", "Timeout", "3000"), ("Switch", "CheckOnce", "1"), ("Switch", "AutoStart", "1"),
                ("DelayTimeoutRetry", "ScanTimeout", "100"), ("DelayTimeoutRetry", "ConnectTimeout", "300"), ("DelayTimeoutRetry", "RemoveSvrDelay", "100"),
                ("DelayTimeoutRetry", "RebootWait", "2"), ("DelayTimeoutRetry", "Timeout_Reconnect", "1") };
            // The base text is the app's own Setting resource, read through its non-public
            // Resources class, so the file holds every shipped key before the overrides.
            SettingIni.Write((string)typeof(DockForm).Assembly.GetType("WiFiDock.Properties.Resources")
                .GetProperty("Setting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null), all.Concat(keys).ToArray());
            // The form is created on this thread and also stored in the app's static
            // Program.DkForm before Application.Run starts its message loop.
            ui = new Thread(() => { form = new DockForm(); Program.SetValue(null, form); Application.Run(form); });
            // A thread that runs a Windows Forms window must be a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Start returns only after the form's state thread has logged its start, so tests can
            // click buttons and read labels right away.
            Expect("Dock state thread started");
        }

        // Program, its resources and the power handler are not public: reached by reflection.
        static readonly System.Reflection.FieldInfo Program = typeof(DockForm).Assembly.GetType("WiFiDock.Program").GetField("DkForm");

        void PowerModeChanged(PowerModes mode)
        {
            // Calls the private power handler with a null sender in place of a real suspend or
            // resume; through reflection it runs on the test thread.
            typeof(DockForm).GetMethod("SystemEvents_PowerModeChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(form, new object[] { null, new PowerModeChangedEventArgs(mode) });
        }

        void Answer()
        {
            try
            {
                // ToArray takes a copy of the open forms first, and only forms that have a handle
                // can accept BeginInvoke.
                foreach (MessageForm m in Application.OpenForms.OfType<MessageForm>().Where(f => f.IsHandleCreated).ToArray())
                    m.BeginInvoke((Action)(() =>
                    {
                        // A box can be posted again before it closes. A box already hidden or gone
                        // by the time the call runs is skipped, so it is neither recorded nor
                        // clicked twice.
                        if (!m.Visible || m.IsDisposed)
                            return;
                        lock (messages)
                            messages.Add(m.Text + "|" + m.Controls.Find("lb_Text", true)[0].Text);
                        ((Button)m.Controls.Find("OK_button", true)[0]).PerformClick();
                    }));
            }
            catch (Exception) { }       // the list changed or a box is closing: next round
        }

        /// <summary>
        /// Waits until the log shows text after what the last Expect found.
        /// </summary>
        void Expect(string text, int ms = 30000)
        {
            string now = "";
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
            {
                lock (sync)
                    now = log.ToString();
                // Ordinal search from seen, so a string matched once must appear again before a
                // second Expect for it succeeds.
                int at = now.IndexOf(text, seen, StringComparison.Ordinal);
                if (at >= 0)
                {
                    seen = at + text.Length;
                    return;
                }
            }
            // On timeout the message shows only the log after the last match.
            Assert.True(false, "No '" + text + "' after:\n" + now.Substring(seen));
        }

        static void Until(Func<bool> condition, string what)
        {
            // The condition is tested before each 50 ms sleep, and the test fails with what once
            // 20 s have passed.
            for (var end = DateTime.Now.AddSeconds(20); !condition(); Thread.Sleep(50))
                Assert.True(DateTime.Now < end, what);
        }

        /// <summary>
        /// Invoke runs f on the control's UI thread and blocks until it returns, since controls
        /// must be read there.
        /// </summary>
        T OnUI<T>(Control c, Func<T> f) { return (T)c.Invoke(f); }
        string Label(string name) { return OnUI(form, () => form.Controls.Find(name, true)[0].Text); }
        /// <summary>
        /// BeginInvoke does not wait for the click, so a click that opens a modal box cannot block
        /// the test thread.
        /// </summary>
        void Click(Control c, string button) { c.BeginInvoke((Action)(() => ((Button)c.Controls.Find(button, true)[0]).PerformClick())); }
        bool Shown(string title) { lock (messages) return messages.Any(m => m.StartsWith(title)); }

        /// <summary>
        /// Opens SettingForm from the window and waits until it has read the dock's channel (Apply on).
        /// </summary>
        SettingForm OpenSettings()
        {
            // Posted to the window's UI thread, so the settings form runs on that thread's message
            // loop.
            form.BeginInvoke((Action)(() => SettingForm.Show()));
            SettingForm sf = null;
            Until(() => (sf = Application.OpenForms.OfType<SettingForm>().FirstOrDefault()) != null && sf.IsHandleCreated, "setting form");
            // Apply is enabled only once the dock's channel has been read; with unreadable
            // channels it stays off.
            Until(() => OnUI(sf, () => sf.Controls.Find("btn_apply", true)[0].Enabled), "channel read");
            return sf;
        }

        [Fact]
        public void Docking_APModeReachesWorking_StopDropsServerAndLink()
        {
            Start(Radio);
            // Matches the end of a "DockState: a -> b" line, so any previous state counts.
            Expect("-> working/working");
            Until(() => Label("lb_SignalValue") == "-45 dBm", "signal");
            Assert.Equal("OK", Label("lb_StatusValue"));
            Assert.Equal(Ssid, Label("lb_IDValue"));
            // While docked, the sharing program's record for Ip has the status DeviceConnected.
            Assert.Contains("|DeviceConnected|", UsbStandIn.Server(Ip));
            Assert.Contains("DisableSMIAudio", MlmsStandIn.Log());

            Click(form, "btn_Stop");
            Expect("-> idle/idle");
            Assert.Null(UsbStandIn.Server(Ip));
            Assert.False(form.mWiFiDock.wfdConnector.wifiInfo.IsLinked(0));
            Assert.Equal("ready", Label("lb_StatusValue"));
        }

        [Fact]
        public void WiFiDirect_DockAddressFromPairing_ReachesServerConnected()
        {
            // An empty Dock IP makes the form take the address from the pairing, which the radio
            // file's dockip line supplies.
            Start(Radio, ("Dock", "WiFiDirect", "1"), ("Dock", "IP", ""));
            Expect("dock address from the pairing " + Ip);
            Expect("USBShare.exe connect " + Ip + ": SrvConnected");
            Expect("-> connecting/server_connected");
            // Host limit: Mono shows no Wi-Fi Direct virtual adapter, so IsP2PLinked() is false and the link check fails.
            Expect("-> working/link_err");
        }

        // The PC's home router on channel 36, the network the adapter is on while it has joined no other.
        const string Router = "network name=HomeRouter;mac=10:20:30:40:50:60;khz=5180000;rssi=-60;phy=HT;bars=3;direct=0;password=secret123;mbps=300;joined=1";

        [Fact]
        public void WiFiDirect_RouterOnOtherChannel_DockSetToIt_Msg12And10_JoinsAgainAfterReboot()
        {
            // The router is at 5180 MHz (channel 36) and the dock at 5745 MHz (channel 149). The
            // check moves the dock to 5180 MHz and rejoins after the reboot.
            Start(Radio.Append(Router).ToArray(), ("Dock", "WiFiDirect", "1"), ("Dock", "IP", ""));
            Expect("p2p_checkChannel: router channel 36, dock channel 149");
            Expect("Message 12 joining_p2pcheckCh_UpdateCH_Success");
            Expect("Message 10 joining_p2pcheckCh_UpdateCH_AutoRe");
            Assert.True(DockStandIn.WaitRebooted());
            Assert.Equal("5180", DockStandIn.Read("freq"));
            Expect("-> AutoReconnect/WaitProcess");
            Expect("-> working/working");
        }

        [Fact]
        public void WiFiDirect_RouterChannelNotInChannels_Msg13_DockKeepsItsChannel()
        {
            // Channels=149,153 leaves out the router's channel 36, so message 13 is shown, no
            // set_freq reaches the dock, and the form goes on to add the server.
            Start(Radio.Append(Router).ToArray(), ("Dock", "WiFiDirect", "1"), ("Dock", "IP", ""), ("Dock", "Channels", "149,153"));
            Expect("Message 13 joining_p2pcheckCh_UpdateCH_APnotSupport");
            Expect("-> connecting/add_server");
            Assert.DoesNotContain("set_freq", DockStandIn.Read("log"));
        }

        [Fact]
        public void NoAdapter_Msg6AndIdle()
        {
            // The radio file has no adapter line, so the adapter check finds none.
            Start(new[] { Ap, "hub 1" });
            Expect("Message 6 joining_checkNIC_NoAdapter");
            Expect("-> idle/idle");
        }

        [Fact]
        public void Settings_RefusesDirectInID_AppliesNewIDAndChannel_RejoinsAfterReboot()
        {
            Start(Radio);
            Expect("-> working/working");
            SettingForm sf = OpenSettings();
            TextBox id = OnUI(sf, () => (TextBox)sf.Controls.Find("tbox_mdSSID", true)[0]);

            // An ID that already contains the DIRECT- prefix is refused with message 28 before any
            // set_ command reaches the dock.
            OnUI(sf, () => id.Text = "DIRECT-Dock0002");
            Click(sf, "btn_apply");
            Until(() => Shown("SSID format error"), "msg 28");
            Assert.DoesNotContain("set_", DockStandIn.Read("log"));

            // The lambda returns the assignment only to fit OnUI's Func<T>. ID New0001 becomes
            // SSID DIRECT-New0001, and channel 36 becomes freq 5180.
            OnUI(sf, () => { id.Text = "New0001"; return ((ComboBox)sf.Controls.Find("cbox_wifiChannel", true)[0]).SelectedItem = "36"; });
            Click(sf, "btn_apply");
            Expect("-> UpdateSetting/UpdateSetting");
            Until(() => Shown("Applying settings successfully!!"), "msg 32");
            Assert.True(DockStandIn.WaitRebooted());
            Assert.Equal("DIRECT-New0001", DockStandIn.Read("ssid"));
            Assert.Equal("5180", DockStandIn.Read("freq"));
            Assert.Contains("reboot", DockStandIn.Read("log"));
            Assert.Equal("DIRECT-New0001", SetupIni.GetIniStr("Dock", "SSID"));
            Expect("-> AutoReconnect/WaitProcess");
            Expect("-> working/working");
            Assert.Equal("DIRECT-New0001", Label("lb_IDValue"));
        }

        [Fact]
        public void Settings_UnreadableChannels_Msg26ApplyOff_SetSSIDWantsThePassword()
        {
            // Channels=x cannot be read, so the settings form shows message 26 and leaves Apply
            // off. AutoStart=0 keeps the form idle.
            Start(Radio, ("Dock", "Channels", "x"), ("Switch", "AutoStart", "0"));
            Expect("-> idle/idle");
            form.BeginInvoke((Action)(() => SettingForm.Show()));
            Until(() => Shown("Reading Channel settings is failed"), "msg 26");
            SettingForm sf = Application.OpenForms.OfType<SettingForm>().First();
            Assert.False(OnUI(sf, () => sf.Controls.Find("btn_apply", true)[0].Enabled));
            sf.BeginInvoke((Action)sf.Close);
            Until(() => !Application.OpenForms.OfType<SettingForm>().Any(), "setting form closed");

            SetSSIDForm ssidForm = null;
            // ShowDialog runs its own message loop on the UI thread, so calls that OnUI and Click
            // post to the form still run while the dialog is open.
            form.BeginInvoke((Action)(() => { using (var f = new SetSSIDForm(Ssid, "DIRECT-Dock0002")) f.ShowDialog(); }));
            Until(() => (ssidForm = Application.OpenForms.OfType<SetSSIDForm>().FirstOrDefault()) != null && ssidForm.IsHandleCreated, "SSID form");
            Control password = OnUI(ssidForm, () => ssidForm.Controls.Find("tbox_chkpwd", true)[0]);
            OnUI(ssidForm, () => password.Text = "wrong");
            Click(ssidForm, "btn_confirm");
            Until(() => Shown("Failed to modify SSID|The passwords are incorrect"), "wrong password refused");
            // A refused password leaves getSetSSID empty.
            Assert.Equal("", ssidForm.getSetSSID);
            OnUI(ssidForm, () => password.Text = Ip);       // the stored one: the dock's address
            Click(ssidForm, "btn_confirm");
            Until(() => ssidForm.DialogResult == DialogResult.OK, "confirmed");
            Assert.Equal("DIRECT-Dock0002", ssidForm.getSetSSID);
        }

        [Fact]
        public void Settings_QualityMatchingNoPreset_ApplyKeepsItAndTheDock()
        {
            // QualityCur=70 matches no preset, and Apply must keep it without stopping the dock
            // for an update.
            Start(Radio, ("SMI", "QualityCur", "70"));
            Expect("-> working/working");
            SettingForm sf = OpenSettings();
            Click(sf, "btn_apply");
            Expect("[INFO] ApplyDockUISetting");
            Assert.Equal(70, SetupIni.GetIniInt("SMI", "QualityCur"));
            // Read under the writer's lock, as Expect does.
            lock (sync)
                Assert.DoesNotContain("EnterDockStopForUpdate", log.ToString());
            Assert.Equal("OK", Label("lb_StatusValue"));
        }

        [Fact]
        public void LinkDropped_RemovesServer_AutoStartJoinsAgain()
        {
            Start(Radio);
            Expect("-> working/working");
            // Dropping every line that holds the dock's MAC removes both its network and its
            // device record, so the link check fails.
            RadioEnv.Write(Radio.Where(l => !l.Contains(Mac)).ToArray());
            Expect("-> working/link_err");
            Expect("Message 4 CheckLinkTimerFun_AutoRe");
            // On losing the link, the USB server is removed before AutoStart joins again.
            Assert.Null(UsbStandIn.Server(Ip));
            RadioEnv.Write(Radio);
            Expect("-> working/working");
        }

        [Fact]
        public void PingsFail_LinkLost_WithoutAutoStartMsg5AndIdle()
        {
            // nodock is not an IP literal, so every ping fails and the link counts as lost even
            // though the Wi-Fi link holds.
            Start(Radio, ("Dock", "IP", "nodock"), ("Switch", "AutoStart", "0"));
            Expect("-> idle/idle");
            Click(form, "btn_Start");
            Expect("-> working/working");
            Expect("ping lost True");
            Expect("Message 5 CheckLinkTimerFun_NotAutoRe");
            Expect("-> idle/idle");
        }

        [Fact]
        public void QualityDiffers_ServiceGetsNewBlock_SMIRecoveredAndJoinedAgain()
        {
            // QualityCur=60 differs from the service's current setting, so the form sends a new
            // quality block, recovers the SMI device and joins again.
            Start(Radio, ("SMI", "QualityCur", "60"));
            Expect("-> CheckImgQuality/DeviceRecover");
            Until(() => MlmsStandIn.Log().Contains("SetSMIQuality"), "quality sent");
            // The re-encode value is 60 itself; the four net quality values are only checked to
            // lie between 1 and 60.
            Assert.Equal(60, CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_ReEncode, 0, MlmsStandIn.IniPath));
            foreach (string key in new[] { CMSSrvIni.Key_NetTopH, CMSSrvIni.Key_NetTopL, CMSSrvIni.Key_NetVidH, CMSSrvIni.Key_NetVidL })
                Assert.InRange(CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, key, 0, MlmsStandIn.IniPath), 1, 60);
            Expect("RemoveSMI()");
            Expect("DeviceRecover -> joining/checkNIC");
            Expect("-> working/working");
        }

        [Fact]
        public void DockBusy_Msg7AndIdle_NoHub_Msg15AndHubReset()
        {
            // busy=1 makes the sharing program answer DeviceBusy, so the dock is not joined.
            UsbStandIn.Set("busy", "1");
            Start(Radio);
            Expect("Message 7 stop_dock_busy");
            Expect("-> idle/idle");
            Assert.True(Shown("Device is in use|Someone is using " + Ssid + "\n"));

            UsbStandIn.Set("busy", null);
            // Only the hub line changes, to hub 0. Message 15 follows, and the service is asked to
            // reset the virtual hub.
            RadioEnv.Write(Radio.Select(l => l == "hub 1" ? "hub 0" : l).ToArray());
            Click(form, "btn_Start");
            Expect("Message 15 connecting_server_connected_VirtualHubfail");
            Expect("-> idle/idle");
            Assert.Contains("ResetVirtualHub", MlmsStandIn.Log());
        }

        [Fact]
        public void ServerErrorsPastRetries_Msg33RebootsDock_JoinsAgainAfterReboot()
        {
            // A 3 s program delay against a 2 s ProcessTimeout makes server calls time out, and
            // ServerRetry=0 allows no retry, so message 33 reboots the dock.
            UsbStandIn.Set("delay", "3000");
            Start(Radio, ("DelayTimeoutRetry", "ServerRetry", "0"), ("DelayTimeoutRetry", "ProcessTimeout", "2000"));
            Expect("Message 33 ServerErr_RebootDock");
            Expect("-> AutoReconnect/WaitProcess");
            Assert.Contains("reboot", DockStandIn.Read("log"));
            // With the delay gone, the server calls after the reboot succeed.
            UsbStandIn.Set("delay", null);
            Expect("-> working/working");
        }

        [Fact]
        public void SuspendStopsDock_ResumeStartsItAgain()
        {
            Start(Radio);
            Expect("-> working/working");
            // Suspend stops the dock and drops the server; Resume shows message 16 and starts it
            // again.
            PowerModeChanged(PowerModes.Suspend);
            Expect("-> Suspend/Wait_Resume");
            Assert.Null(UsbStandIn.Server(Ip));
            PowerModeChanged(PowerModes.Resume);
            Expect("Message 16 Suspend_Resume_DockStop_isPowerResume");
            Expect("-> working/working");
        }
    }
}
