/*
 * Tests CMLDock against the USB-sharing program's state file. Each test writes that state through
 * UsbStandIn, builds a dock on a fresh Setting.ini through NewDock, and then checks the status,
 * the isDocking flag and the server record the program keeps. The first test also depends on the
 * ping check that CheckOnce=0 turns on. The last test checks that CUSBService follows the
 * program's service process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AlneLia;
using SyvaVel;
using Xunit;
using Status = SyvaVel.CUSBServerInfo.USBServiceStatus;

public class DockUsbTests
{
    const string Ip = "127.0.0.1";
    const string Device = "device=USB\\VID_0BDA&PID_8153\\01|0BDA|8153|USB LAN";

    /// <summary>
    /// SettingIni.Write points SetupIni at a new file in a fresh temp folder, so each dock sees
    /// only these keys and none left by an earlier test.
    /// </summary>
    static CMLDock NewDock(string checkOnce, int processTimeout = 10000)
    {
        SettingIni.Write(null, ("Switch", "CheckOnce", checkOnce), ("Scan", "UACBuffer", "64"),
            ("Scan", "Pingtime", "1"), ("DelayTimeoutRetry", "Timeout_Reconnect", "5"));
        return new CMLDock(Ip, 5000, processTimeout);
    }

    /// <summary>
    /// Polls every 10 ms and stops after 10 s without failing, so the assertion that follows shows
    /// the outcome.
    /// </summary>
    static void WaitFor(Func<bool> cond)
    {
        for (var sw = Stopwatch.StartNew(); !cond() && sw.ElapsedMilliseconds < 10000; )
            Thread.Sleep(10);
    }

    [Fact]
    public void PingCheckHoldsAddServer_ThenDocksAndRemoves()
    {
        // The delay keeps the program's answers slow until the key is removed after the ping check
        // has finished.
        UsbStandIn.Write(Device, "delay=1500");
        CMLDock dock = NewDock("0");
        Assert.False(dock.AddServer());     // at once: the check is pending from the start
        // The ping check runs in the background. Once it passes, the dock reaches clientReady and
        // CheckOnce is written back as 1.
        WaitFor(() => dock.status == Status.clientReady);
        Assert.True(SetupIni.GetIniBool("Switch", "CheckOnce"));
        UsbStandIn.Set("delay", null);

        Assert.True(dock.AddServer());
        Assert.True(dock.StartServer());
        Assert.True(dock.isDocking);
        string state = File.ReadAllText(UsbStandIn.StatePath);
        // The test expects pingtimeout=5 to come from Timeout_Reconnect=5 and uacbuffer=64 from
        // Scan/UACBuffer, both written by NewDock.
        Assert.Contains("pingtimeout=5", state);
        Assert.Contains("uacbuffer=64", state);

        // A dock made later (CheckOnce now 1) finds the attached server and counts as docking.
        CMLDock again = new CMLDock(Ip, 5000, 10000);
        Assert.Equal(Status.clientReady, again.status);
        Assert.Equal(Status.DeviceConnected, again.GetUSBServiceSerStatus(false));
        Assert.True(again.isDocking);

        dock.RemoveServer();
        Assert.False(dock.isDocking);
        Assert.Null(UsbStandIn.Server(Ip));
    }

    [Fact]
    public void BusyDock_AnswersDeviceBusyAndDoesNotDock()
    {
        UsbStandIn.Write(Device, "busy=1");
        CMLDock dock = NewDock("1");
        Assert.True(dock.AddServer());
        Assert.Equal(Status.DeviceBusy, dock.GetUSBServiceSerStatus(false));
        Assert.False(dock.StartServer());
        Assert.False(dock.isDocking);
    }

    [Fact]
    public void SlowProgram_IsKilledAsProcessTimeout()
    {
        UsbStandIn.Write(Device, "delay=5000");
        CMLDock dock = NewDock("1", 400);
        var sw = Stopwatch.StartNew();
        Assert.Equal(Status.ProcessTimeout, dock.GetUSBServiceSerStatus(false));
        // The lower bound is the 400 ms process timeout. The 3 s upper bound shows the call
        // returned well before the program's 5 s delay ran out.
        Assert.InRange(sw.ElapsedMilliseconds, 400, 3000);
    }

    [Fact]
    public void CheckServiceProcess_FollowsServiceProcess()
    {
        Process service = UsbStandIn.StartService();
        try { Assert.True(CUSBService.checkServiceProcess()); }
        finally { UsbStandIn.StopService(service); }
        Assert.False(CUSBService.checkServiceProcess());
    }
}
