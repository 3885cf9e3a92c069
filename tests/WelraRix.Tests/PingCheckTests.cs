/*
 * Tests CMLPingCheck against loopback and against a host name that never answers. Each test pings
 * for 1.2 s before it reads the average reply time, the failure count and the disconnect check.
 */
using System.Threading;
using WelraRix;
using Xunit;

public class PingCheckTests
{
    [Fact]
    public void AveragesLoopbackRepliesUntilStopped()
    {
        using (var ping = new CMLPingCheck("127.0.0.1", 5, 50))
        {
            ping.StartPing();
            Thread.Sleep(1200);
            Assert.True(ping.GetAveragePingTime() >= 0);
            Assert.Equal(0, ping.GetAvgFailPingCount());
            ping.StopPing();
            // Once stopped, the average reads -1, the same value a window with no replies gives.
            Assert.Equal(-1, ping.GetAveragePingTime());
        }
    }

    [Fact]
    public void WindowOfFailuresMeansDisconnected()
    {
        // Not an IP literal: every ping fails without touching the network.
        using (var ping = new CMLPingCheck("no-dock", 5, 50))
        {
            ping.StartPing();
            Thread.Sleep(1200);
            Assert.Equal((-1, 5, true), (ping.GetAveragePingTime(), ping.GetAvgFailPingCount(), ping.IsPingDisconnected(5)));
        }
    }
}
