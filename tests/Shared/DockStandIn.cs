using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The dock stand-in (stubs/dock: sshd on 127.0.0.1:2222 with dock.sh as forced command) for tests:
/// writes the dock's state, reads back its state files and command log.
/// </summary>
public static class DockStandIn
{
    public const int Port = 2222;
    public static readonly string StateDir = Environment.GetEnvironmentVariable("DOCK_STATE") ?? "/tmp/wifidock-dock";

    /// <summary>
    /// Starts the stand-in unless something listens on its port already.
    /// </summary>
    public static void EnsureStarted()
    {
        try
        {
            using (var c = new TcpClient()) { c.Connect("127.0.0.1", Port); return; }
        }
        catch (SocketException) { }
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs", "dock", "start-dock.sh")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        Run("/bin/sh", Path.Combine(dir, "stubs", "dock", "start-dock.sh"));
    }

    /// <summary>
    /// A fresh Setting.ini whose [SSH] keys log in to the stand-in on port (CheckOnce=1: no ping check).
    /// </summary>
    public static void WriteSettings(int port = Port)
    {
        SettingIni.Write(null, ("Switch", "CheckOnce", "1"), ("SSH", "Port", port.ToString()),
            ("SSH", "User", "wifidock"), ("SSH", "Password", "wifidock"));
    }

    /// <summary>
    /// Fresh state: the dock broadcasts ssid on freq (MHz) with mac in the radio file at radioPath.
    /// The state dir and radio file are opened to the dock account, which runs dock.sh, so call
    /// this after (re)writing the radio file.
    /// </summary>
    public static void Write(string ssid, string freq, string mac, string radioPath, int rebootDelay = 1)
    {
        EnsureStarted();
        Directory.CreateDirectory(StateDir);
        foreach (var f in Directory.GetFiles(StateDir))
            File.Delete(f);
        File.WriteAllText(Path.Combine(StateDir, "ssid"), ssid + "\n");
        File.WriteAllText(Path.Combine(StateDir, "freq"), freq + "\n");
        File.WriteAllText(Path.Combine(StateDir, "mac"), mac + "\n");
        File.WriteAllText(Path.Combine(StateDir, "radio"), Path.GetFullPath(radioPath) + "\n");
        File.WriteAllText(Path.Combine(StateDir, "reboot_delay"), rebootDelay + "\n");
        Run("chmod", "-R a+rwX " + StateDir + " " + Path.GetFullPath(radioPath));
    }

    /// <summary>
    /// A state file ("ssid", "freq", "log", ...) trimmed, "" when missing.
    /// </summary>
    public static string Read(string name)
    {
        string path = Path.Combine(StateDir, name);
        return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
    }

    /// <summary>
    /// Waits until a reboot has brought the dock back (its records are in the radio file again).
    /// </summary>
    public static bool WaitRebooted(int timeoutMs = 10000)
    {
        for (var sw = Stopwatch.StartNew(); sw.ElapsedMilliseconds < timeoutMs; Thread.Sleep(50))
            if (!File.Exists(Path.Combine(StateDir, "ssid.new")))
                return true;
        return false;
    }

    static void Run(string file, string args)
    {
        using (var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            p.WaitForExit();
    }
}
