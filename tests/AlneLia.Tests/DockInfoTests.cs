using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AlneLia;
using MLDockCtrl;
using Xunit;

/// <summary>
/// CDockInfo / CDockCtrl over SSH to the dock stand-in (stubs/dock, sshd on 127.0.0.1:2222).
/// </summary>
public class DockInfoTests
{
    const string Ip = "127.0.0.1";
    const string Mac = "72:b3:d5:00:00:01";

    static string OnAir(string freq)
    {
        DockStandIn.WriteSettings();
        CDockCtrl.msSshTimeout = 5000;
        // The frequency in MHz gets three zeros to become the network's khz field, so 5745 becomes
        // 5745000.
        string radio = RadioEnv.Write("adapter id=6f0c2a3e-1111-2222-3333-444455556666;name=Wi-Fi",
            "network name=DIRECT-Dock0001;mac=" + Mac + ";khz=" + freq + "000;rssi=-45;phy=Vht;bars=4;direct=1;password=00000000;mbps=866",
            "device name=DIRECT-Dock0001;mac=" + Mac + ";pin=00000000;mbps=866");
        DockStandIn.Write("DIRECT-Dock0001", freq, Mac, radio);
        return radio;
    }

    [Fact]
    public void SetDockSSID_TakesEffectWhenTheDockReboots()
    {
        string radio = OnAir("5745");
        Assert.True(CDockInfo.SetDockSSID(Ip, "DIRECT-Dock0002"));
        Assert.Equal("DIRECT-Dock0001", CDockInfo.GetDockSSID(Ip));
        Assert.True(CDockCtrl.RebootDock(Ip));
        // While the dock reboots, its MAC is gone from the radio file; afterwards the network is
        // back under the new SSID on the same frequency.
        Assert.DoesNotContain(Mac, File.ReadAllText(radio));
        Assert.True(DockStandIn.WaitRebooted());
        Assert.Equal("DIRECT-Dock0002", CDockInfo.GetDockSSID(Ip));
        Assert.Contains("network name=DIRECT-Dock0002;mac=" + Mac + ";khz=5745000;", File.ReadAllText(radio));
    }

    [Fact]
    public async Task SetDockChannel_SendsTheChannelsFrequency()
    {
        string radio = OnAir("5180");
        var dock = new CMLWiFiDock(Ip, "DIRECT-Dock0001", true, 5000, 10000);
        Assert.True(dock.SetDockChannel("149"));
        await dock.RebootDockAsync();
        Assert.True(DockStandIn.WaitRebooted());
        Assert.Equal("5745", CDockInfo.GetCurFreq(Ip));
        Assert.Equal("set_freq 5745\nreboot\nget_freq", DockStandIn.Read("log"));
        Assert.Contains("khz=5745000", File.ReadAllText(radio));
    }

    [Fact]
    public void UnreachableDock_GivesEmptyText()
    {
        // Binding to port 0 picks a free port; stopping the listener leaves nothing on it, so the
        // SSH connection fails.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        DockStandIn.WriteSettings(port);
        Assert.Equal("", CDockInfo.GetCurFreq(Ip));
    }

    [Fact]
    public void RefusedCommand_IsAFailure()
    {
        OnAir("5180");
        Assert.False(CDockInfo.SetDockFreq(Ip, "5.8GHz"));
    }
}
