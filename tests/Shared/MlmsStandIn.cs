using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MLMSIIni;

/// <summary>
/// The MLMS service stand-in (stubs/MLMSService, MLMSService.exe copied to the test output by a
/// ProjectReference) for tests: starts it on a fresh pipe ini and log; Dispose stops it and
/// removes the pipe ini (no service), keeping the log.
/// </summary>
public sealed class MlmsStandIn : IDisposable
{
    public static readonly string IniPath = CIfINI.ini_path_MLMS_pipe;
    public static readonly string LogPath = Path.Combine(Path.GetDirectoryName(IniPath), "MLMS_service.log");
    private readonly Process process;

    private MlmsStandIn(Process p)
    {
        process = p;
    }

    /// <summary>
    /// Removes the pipe ini and the log, then runs the stand-in with mono until it reports ready.
    /// </summary>
    public static MlmsStandIn Start()
    {
        Clear();
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MLMSService.exe");
        var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
        var svc = new MlmsStandIn(Process.Start(psi));
        svc.process.OutputDataReceived += (s, e) => { };
        svc.process.BeginOutputReadLine();
        for (int i = 0; i < 100 && !CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, IniPath); i++)
            Thread.Sleep(100);
        return svc;
    }

    /// <summary>
    /// No service: neither pipe ini (nor a lock left on it) nor log.
    /// </summary>
    public static void Clear()
    {
        File.Delete(IniPath);
        File.Delete(IniPath + ".lock");
        File.Delete(LogPath);
    }

    /// <summary>
    /// Command names the stand-in has taken, in order.
    /// </summary>
    public static string[] Log()
    {
        return File.Exists(LogPath) ? File.ReadAllLines(LogPath) : new string[0];
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit(5000);
        process.Dispose();
        File.Delete(IniPath);
        File.Delete(IniPath + ".lock");
    }
}
