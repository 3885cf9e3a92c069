/*
 * Tests CWiFiInfo and CWFDConnector on the radio file that RadioEnv writes. The tests cover
 * adapter discovery, 5 GHz scanning, joining a network with its password, and Wi-Fi Direct
 * discovery, pairing and cleanup. Most results arrive in the background, so each step waits on a
 * flag with WaitFor before its result is read. The Wi-Fi Direct tests keep one discovered device
 * object across calls and connectors and check its pairing and speed as they go.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelraRix;
using Xunit;

/// <summary>
/// CWiFiInfo and CWFDConnector on a radio-environment file each test writes (WinWiFi stand-in).
/// </summary>
public class WiFiTests
{
    const string Adapter = "adapter id=6f0c2a3e-1111-2222-3333-444455556666;name=Wi-Fi";
    const string Dock = "network name=DIRECT-Dock0001;mac=72:b3:d5:00:00:01;khz=5745000;rssi=-45;phy=Vht;bars=4;direct=1;password=00000000;mbps=866";
    const string Router = "network name=HomeRouter;mac=10:20:30:40:50:60;khz=5180000;rssi=-60;phy=HT;bars=3;direct=0;password=secret123;mbps=300";
    const string Cafe = "network name=Cafe;mac=10:20:30:40:50:61;khz=2437000;rssi=-50;phy=Erp;bars=4;direct=0;password=x;mbps=54";
    const string OtherDevice = "device name=DIRECT-Other;mac=72:b3:d5:00:00:02;pin=11111111;mbps=400";
    const string DockDevice = "device name=DIRECT-Dock0001;mac=72:b3:d5:00:00:01;pin=12345678;mbps=866";

    /// <summary>
    /// Polls up to 500 times at 10 ms (about 5 s) and then asserts, so a condition that never comes
    /// true fails the test.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
            Thread.Sleep(10);
        Assert.True(done());
    }

    static CWiFiInfo OpenAdapter()
    {
        var info = new CWiFiInfo();
        WaitFor(() => info.isGetWiFiAdList);
        Assert.True(info.SetWiFiAdapter(0));
        return info;
    }

    [Fact]
    public void ScanKeepsOnly5GHzNetworks()
    {
        // The scan done on opening the adapter sees only Cafe, at 2437000 kHz (2.4 GHz), which is
        // filtered out, so the result starts empty.
        RadioEnv.Write(Adapter, Cafe);
        var info = OpenAdapter();
        Assert.Empty(info.mScanResult);
        RadioEnv.Write(Adapter, Cafe, Dock);
        info.DoWiFiScan();
        WaitFor(() => !info.isScanning);
        var net = Assert.Single(info.mScanResult);
        // 5745000 kHz is 5745 MHz, and (5745 - 5000) / 5 gives channel 149. phy=Vht maps to
        // dot11_phy_type_vht.
        Assert.Equal(("DIRECT-Dock0001", "149", -45.0, CWelraRixInfo._DOT11_PHY_TYPE.dot11_phy_type_vht), (net.ssid, net.channel, net.rssi, net.phykind));
    }

    [Fact]
    public async Task ConnectNeedsThePasswordAndReportsTheLink()
    {
        RadioEnv.Write(Adapter, Router);
        var info = OpenAdapter();
        Assert.True(info.GetTargetNetowrkBySSID("HomeRouter"));
        Assert.False(await info.WiFiConnectToDock("HomeRouter", "wrong"));
        Assert.False(info.IsLinked(0));
        Assert.True(await info.WiFiConnectToDock("HomeRouter", "secret123"));
        Assert.True(info.IsLinked(0));
        var linked = info.GetLinkedNetwork(0);
        // 5180 MHz gives channel 36 by (5180 - 5000) / 5, and the speed is the record's mbps=300.
        Assert.Equal(("HomeRouter", "36", 300L, CWelraRixInfo._DOT11_PHY_TYPE.dot11_phy_type_ht), (linked.ssid, linked.channel, linked.speed, linked.phykind));
        Assert.Equal("HomeRouter", info.LinkedWiFiSSID(0));
        Assert.True(await info.CheckConnectedToDock("HomeRouter"));
        // Rewriting the file with only the adapter removes the joined network. The linked SSID is
        // then reported with a NOT-connected prefix.
        RadioEnv.Write(Adapter);
        Assert.StartsWith("NOT-connected", info.LinkedWiFiSSID(0));
    }

    [Fact]
    public void WiFiDirectStopsOnTargetAndPairsWithItsPin()
    {
        // The dockip line gives the address the pairing reports. DIRECT-Late follows the target in
        // the file, and the scan result must not include it, since discovery stops at the target.
        RadioEnv.Write(Adapter, "dockip 127.0.0.2", OtherDevice, DockDevice, "device name=DIRECT-Late;mac=72:b3:d5:00:00:03;pin=1;mbps=1");
        var wfd = new CWFDConnector("00000000", "DIRECT-Dock0001");
        wfd.StartWatcher();
        WaitFor(() => !wfd.isStillScanning);
        Assert.Equal(CWFDConnector.WiFiStatus.scan_done, wfd.p2pStatus);
        Assert.Equal(new[] { "DIRECT-Other", "DIRECT-Dock0001" }, wfd.mWFDScanResult.Select(d => d.ssid));
        var dock = wfd.mWFDScanResult[1];
        try
        {
            wfd.P2PConnectToDevice(dock);
            WaitFor(() => !wfd.IsP2PAccociateProcessing);
            // The connector's PIN differs from the pin in the dock's device record, so pairing
            // fails.
            Assert.Equal(CWFDConnector.WiFiStatus.p2p_pair_fail, wfd.P2PAccociateResult);

            // The pairing answers with the PIN the connector was built with.
            wfd = new CWFDConnector("12345678", "DIRECT-Dock0001");
            wfd.P2PConnectToDevice(dock);
            // speed is set on the shared device object only once the link is up, so waiting on it
            // covers the whole connect. 866 is the device record's mbps.
            WaitFor(() => dock.speed != 0);
            Assert.Equal((CWFDConnector.WiFiStatus.assocaited, "127.0.0.2", 866L), (wfd.P2PAccociateResult, wfd.DockIP, dock.speed));

            RadioEnv.Write(Adapter);
            // Removing the device record drops the association back to unknown.
            WaitFor(() => wfd.P2PAccociateResult == CWFDConnector.WiFiStatus.unknown);
            Assert.False(wfd.CheckWFDDeviceStatus());
        }
        finally
        {
            wfd.P2PDisconnect();
        }
        // No closed device is left behind to be asked.
        Assert.False(wfd.CheckWFDDeviceStatus());
    }

    [Fact]
    public void WiFiDirectConnectWithoutAddressFails_CleanUnpairsTheDockAfterARemoval()
    {
        // No dockip: the connected dock gives no endpoint pair.
        RadioEnv.Write(Adapter, OtherDevice, DockDevice);
        var wfd = new CWFDConnector("12345678", "DIRECT-Dock0001");
        wfd.StartWatcher();
        WaitFor(() => !wfd.isStillScanning);
        var dock = wfd.mWFDScanResult[1];
        wfd.P2PConnectToDevice(dock);
        WaitFor(() => !wfd.IsP2PAccociateProcessing);
        Assert.Equal(CWFDConnector.WiFiStatus.fail, wfd.P2PAccociateResult);
        // A connect that fails for want of an address still leaves the device paired;
        // P2PConnecterClean has to remove that pairing.
        Assert.True(dock.p2pDevice.DeviceInfo.Pairing.IsPaired);

        wfd.DiscoveredDevices.RemoveAt(0);      // what the watcher's Removed does for DIRECT-Other
        wfd.P2PConnecterClean(dock);
        Assert.False(dock.p2pDevice.DeviceInfo.Pairing.IsPaired);
        Assert.False(wfd.CheckWFDDeviceStatus());
    }
}
