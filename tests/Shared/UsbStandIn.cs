using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

/// <summary>
/// The USB-sharing stand-in (stubs/USBShare, built as USBShare.exe beside the tests) for tests:
/// writes and reads its state file USBShare.state, starts and stops its service process.
/// </summary>
public static class UsbStandIn
{
    public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
    public static readonly string StatePath = Path.Combine(Dir, "USBShare.state");
    public static readonly string PidPath = Path.Combine(Dir, "USBShare.pid");

    /// <summary>
    /// Fresh state: the given key=value lines (device=, busy=, crash=, delay=, port=, ...).
    /// </summary>
    public static void Write(params string[] lines)
    {
        File.WriteAllLines(StatePath, lines);
    }

    /// <summary>
    /// Sets one key (null removes it), keeping the rest of the state.
    /// </summary>
    public static void Set(string key, string value)
    {
        var lines = File.Exists(StatePath) ? File.ReadAllLines(StatePath).Where(l => !l.StartsWith(key + "=")).ToList() : new System.Collections.Generic.List<string>();
        if (value != null)
            lines.Add(key + "=" + value);
        File.WriteAllLines(StatePath, lines);
    }

    /// <summary>
    /// The server=ip|status|port record the stand-in keeps for ip, null when it does not know it.
    /// </summary>
    public static string Server(string ip)
    {
        return File.Exists(StatePath) ? File.ReadAllLines(StatePath).FirstOrDefault(l => l.StartsWith("server=" + ip + "|")) : null;
    }

    /// <summary>
    /// Starts `USBShare.exe service` and waits until it has written its pid file.
    /// </summary>
    public static Process StartService()
    {
        File.Delete(PidPath);
        var p = Process.Start(new ProcessStartInfo(Path.Combine(Dir, "USBShare.exe"), "service") { UseShellExecute = false, RedirectStandardOutput = true });
        for (int i = 0; i < 200 && !File.Exists(PidPath); i++)
            Thread.Sleep(25);
        return p;
    }

    public static void StopService(Process p)
    {
        if (!p.HasExited)
            p.Kill();
        p.WaitForExit();
        p.Dispose();
    }
}
