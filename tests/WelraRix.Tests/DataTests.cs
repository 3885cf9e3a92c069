/*
 * Checks two pieces of data handling. An SM768 pipe message must turn into a 32-byte buffer and
 * back unchanged, with its header readable through the base CPipeMsg. The comparers used with
 * Distinct must treat networks as equal by SSID and BSSID together, and servers by IP alone.
 */
using System;
using System.Linq;
using MLMsg;
using SyvaVel;
using WelraRix;
using Xunit;

public class DataTests
{
    [Fact]
    public void SM768MessageRoundTripsThroughBytes()
    {
        var msg = new CSM768PipeMsg(CPipeMsg.MLPipeMsgType.SetSMIQuality, CPipeMsg.MLMsgDirection.ToService, CPipeMsg.MLMSStatus.IsDoSetting, new CSM768Quality(95, 90, 85, 60, 75));
        byte[] bytes = msg.ConvertToByte();
        Assert.Equal(32, bytes.Length);
        // idx_QVidLow is a byte offset into the buffer; the fourth quality value, 60, is stored
        // there as a 32-bit int.
        Assert.Equal(60, BitConverter.ToInt32(bytes, (int)CSM768PipeMsg.MLMSBuffIdx_SM768.idx_QVidLow));
        Assert.Equal(bytes, new CSM768PipeMsg(bytes).ConvertToByte());
        var header = new CPipeMsg(bytes);
        Assert.Equal((CPipeMsg.MLPipeMsgType.SetSMIQuality, CPipeMsg.MLMsgDirection.ToService, CPipeMsg.MLMSStatus.IsDoSetting), (header.mMsgType, header.mMsgDirection, header.status));
    }

    [Fact]
    public void ComparersDropDuplicates()
    {
        CWelraRixInfo Net(string ssid, string bssid, double rssi) => new CWelraRixInfo { ssid = ssid, Bssid = bssid, rssi = rssi };
        var nets = new[] { Net("A", "72:b3:d5:00:00:01", -40), Net("A", "72:b3:d5:00:00:01", -70), Net("A", "72:b3:d5:00:00:02", -50), Net("B", "72:b3:d5:00:00:01", -60) };
        // The -70 entry repeats A at the first BSSID and is dropped, keeping the first of the
        // pair. B on that same BSSID stays because its SSID differs.
        Assert.Equal(new[] { -40.0, -50, -60 }, nets.Distinct(new WelraRixComparer()).Select(n => n.rssi));
        var servers = new[] { new CUSBServerInfo { ServerIP = "127.0.0.1", Port = "1" }, new CUSBServerInfo { ServerIP = "127.0.0.1", Port = "2" }, new CUSBServerInfo { ServerIP = "127.0.0.2", Port = "3" } };
        // Port 2 shares port 1's IP and is dropped.
        Assert.Equal(new[] { "1", "3" }, servers.Distinct(new SyvaVelServerCmparer()).Select(s => s.Port));
    }
}
