/*
 * Tests CMLMServiceClient against the MLMS service program that MlmsStandIn starts on a fresh pipe
 * ini and log. Commands the client sends must appear in the service's log by name and in order,
 * and settings must read back unchanged. With no service running, the client's status comes from
 * the pipe ini alone. The last test checks DebugConsole's timestamped line format on a temp file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AlneLia;
using MLMSIIni;
using MLMsg;
using Xunit;

public class MLMServiceClientTests
{
    [Fact]
    public void SetSMI768Quality_IsTakenByServiceAndReadBack()
    {
        using (MlmsStandIn.Start())
        {
            var client = new CMLMServiceClient();
            client.SetSMI768Quality(new CSM768Quality(91, 82, 73, 64, 55));
            // Waits up to 5 s (50 rounds of 100 ms) for IsSeverReady before reading back, and goes
            // on without failing if it never turns true.
            for (int i = 0; i < 50 && !client.IsSeverReady(); i++)
                Thread.Sleep(100);
            CSM768Quality q = client.GetSMI768Quality();
            Assert.Equal(new[] { 91, 82, 73, 64, 55 },
                new[] { q.QualityForNetTopHigh, q.QualityForNetTopLow, q.QualityForNetVidHigh, q.QualityForNetVidLow, q.ReEncodeQulity });
            // Only the set is logged; reading the values back adds no command to the service's
            // log.
            Assert.Equal(new[] { "SetSMIQuality" }, MlmsStandIn.Log());
        }
    }

    [Fact]
    public void CheckNicPowerConfig_SendsWhenServiceReady()
    {
        using (MlmsStandIn.Start())
        {
            var client = new CMLMServiceClient();
            Assert.True(client.CheckNicPowerConfig());
            for (int i = 0; i < 50 && !client.IsSeverReady(); i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "CheckNetAdpaterPower" }, MlmsStandIn.Log());
            Assert.Equal(CPipeMsg.MLMSStatus.OK_0, client.GetServiceState().m_status);
        }
    }

    [Fact]
    public void NoService_NoIniIsNoService_UnavailableIsFail_CommandTimesOut()
    {
        // Clear deletes the pipe ini, so CheckIniFile finds no file and the status becomes
        // No_service.
        MlmsStandIn.Clear();
        var client = new CMLMServiceClient();
        Assert.False(client.CheckIniFile());
        Assert.Equal(CPipeMsg.MLMSStatus.No_service, client.mSrvStatus);

        // Writing IsAviable=false recreates the ini with the service marked unavailable, and the
        // client then reports fail instead of No_service.
        CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, false, MlmsStandIn.IniPath);
        Assert.False(client.CheckIniFile());
        Assert.Equal(CPipeMsg.MLMSStatus.fail, client.mSrvStatus);

        // setTimeOutCounter is static and shared by every client, so it is set to 2 only around
        // this call and restored in finally.
        int counter = CMLMServiceClient.setTimeOutCounter;
        CMLMServiceClient.setTimeOutCounter = 2;
        try { Assert.False(client.SetSM768MicDisabled()); }
        finally { CMLMServiceClient.setTimeOutCounter = counter; MlmsStandIn.Clear(); }
    }

    [Fact]
    public void DebugConsole_PrefixesLinesWithMMddHHmmss()
    {
        string path = Path.GetTempFileName();
        string before = DateTime.Now.ToString("MMddHHmmss");
        using (var w = new DebugConsole(path))
            w.Write("hello");
        string after = DateTime.Now.ToString("MMddHHmmss");
        string line = File.ReadAllLines(path).Single();
        File.Delete(path);
        Assert.Matches(@"^\d{10} hello$", line);
        // MMddHHmmss is fixed width, so within one year string order matches time order, and the
        // prefix must lie between the stamps taken before and after the write.
        Assert.InRange(line.Substring(0, 10), before, after);
    }
}
