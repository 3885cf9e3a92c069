/*
 * Tests CMLWiFiDock on the radio file that RadioEnv writes and, for Wi-Fi Direct, on the dock
 * reached over SSH through DockStandIn. NewDock writes the radio file and Setting.ini, waits for
 * the adapter list and selects adapter 0. Each test then follows one path: choosing and joining
 * the strongest dock as an access point, finding and connecting to the dock as a Wi-Fi Direct
 * peer, or filtering a scan. The connecting tests undo their link in finally, so the next test
 * starts unlinked.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AlneLia;
using WelraRix;
using Xunit;
using Status = WelraRix.CWFDConnector.WiFiStatus;

/// <summary>
/// CMLWiFiDock on the Wi-Fi stand-in (stubs/WinWiFi) and, for the P2P check, the dock stand-in.
/// </summary>
public class WiFiDockTests
{
    const string Adapter = "adapter id=6f0c2a3e-1111-2222-3333-444455556666;name=Wi-Fi";
    const string Router = "network name=HomeRouter;mac=10:20:30:40:50:60;khz=5180000;rssi=-40;phy=HT;bars=4;direct=0;password=secret123;mbps=300";
    const string Dock1 = "network name=DIRECT-Dock0001;mac=72:b3:d5:00:00:01;khz=5745000;rssi=-60;phy=Vht;bars=3;direct=1;password=00000000;mbps=866";
    /// <summary>
    /// The {0} slot lets each test choose the second dock's signal strength with string.Format.
    /// </summary>
    const string Dock2 = "network name=DIRECT-Dock0002;mac=72:b3:d5:00:00:02;khz=5180000;rssi={0};phy=HT;bars=3;direct=1;password=00000000;mbps=300";

    /// <summary>
    /// Polls every 10 ms for up to 5 s and then asserts, so a condition that never comes true fails
    /// the test.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        for (var sw = Stopwatch.StartNew(); !done() && sw.ElapsedMilliseconds < 5000; )
            Thread.Sleep(10);
        Assert.True(done());
    }

    static CMLWiFiDock NewDock(bool wifiDirect, params string[] radio)
    {
        RadioEnv.Write(radio);
        DockStandIn.WriteSettings();
        var dock = new CMLWiFiDock("127.0.0.1", "DIRECT-Dock0001", wifiDirect, 5000, 10000);
        // The adapter list is filled in the background, and SetWiFiAdapter(0) picks from that
        // list, so it waits for isGetWiFiAdList first.
        WaitFor(() => dock.wfdConnector.wifiInfo.isGetWiFiAdList);
        Assert.True(dock.SetWiFiAdapter(0));
        return dock;
    }

    [Theory]
    [InlineData(-50, "DIRECT-Dock0002", 2)]
    [InlineData(-70, "DIRECT-Dock0001", 0)]
    public void AP_JoinsTheStrongestDockAndRatesItsPhy(int rssi2, string joined, int phyResult)
    {
        var dock = NewDock(false, Adapter, Router, Dock1, string.Format(Dock2, rssi2));
        try
        {
            dock.SetTargetDock(dock.SelectDockSSIDFromWiFiAvailableNetwork());
            Assert.True(dock.IsFindTargetAviableNetwork());
            Assert.True(dock.ConnectToTargetAP(300));
            Assert.Equal(joined, dock.GetLinkedNetworkAP().ssid);
            Assert.Equal(phyResult, dock.CheckLinkedAP_PhyType());
        }
        finally
        {
            dock.WiFiDisconnect();
        }
    }

    [Theory]
    [InlineData("DIRECT-Dock0001", Status.sucess)]
    [InlineData("DIRECT-Dock0009", Status.MACConflict)]
    public void P2P_ConnectChecksTheDockAnswersWithItsSSID(string answered, Status expected)
    {
        var dock = NewDock(true, Adapter, Dock1, "dockip 127.0.0.1",
            "device name=DIRECT-Dock0001;mac=72:b3:d5:00:00:01;pin=00000000;mbps=866");
        // The dock answers get_ssid with the given name. A name other than the target's makes
        // ConnectToP2PTarget return MACConflict.
        DockStandIn.Write(answered, "5745", "72:b3:d5:00:00:01", RadioEnv.FilePath);
        try
        {
            Assert.Equal(Status.scan_done, dock.WiFiDirectScan(300));
            dock.EnumerateP2PDevice();
            Assert.True(dock.IsFindTargetWiFiDirectDevice());
            // The device record carries no rssi, yet the target device reports -60, the value in
            // Dock1's network record with the same name and MAC.
            Assert.Equal(-60.0, dock.P2PTargetDevice.rssi);
            Assert.Equal(expected, dock.ConnectToP2PTarget(300));
            Assert.Equal(expected == Status.sucess, dock.IsDockLinkActive());
            Assert.Equal("get_ssid", DockStandIn.Read("log"));
        }
        finally
        {
            // Called on both outcomes, after success as well as after MACConflict.
            dock.p2pConnectErrorHandle();
        }
    }

    [Fact]
    public void GetWiFiScanResult_KeepsDocksByBssidStrongestFirst()
    {
        var dock = NewDock(false, Adapter, Router, Dock1, string.Format(Dock2, -50),
            "network name=DIRECT-Printer;mac=11:22:33:44:55:66;khz=5200000;rssi=-30;phy=HT;bars=4;direct=1;password=x;mbps=150");
        // The printer is dropped although it is the strongest, and so is the router. The two docks
        // come out strongest first: Dock0002 at -50, then Dock0001 at -60.
        Assert.Equal(new[] { "DIRECT-Dock0002", "DIRECT-Dock0001" }, dock.GetWiFiScanResult().Select(n => n.ssid));
    }
}
