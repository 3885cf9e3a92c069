using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The radio-environment file the WinWiFi stand-in reads, for tests: one file per test process in
/// the temp folder, named by WIFIDOCK_RADIO.
/// </summary>
public static class RadioEnv
{
    public static readonly string FilePath = Path.Combine(Path.GetTempPath(), "wifidock-radio-" + Process.GetCurrentProcess().Id + ".env");

    /// <summary>
    /// Replaces the file with the given record lines (e.g. "adapter id=...;name=Wi-Fi") in one
    /// step, so a reader never sees it half written, points WIFIDOCK_RADIO at it and returns its path.
    /// </summary>
    public static string Write(params string[] lines)
    {
        string tmp = FilePath + ".tmp";
        File.WriteAllLines(tmp, lines);
        if (File.Exists(FilePath))
            File.Replace(tmp, FilePath, null);
        else
            File.Move(tmp, FilePath);
        Environment.SetEnvironmentVariable("WIFIDOCK_RADIO", FilePath);
        return FilePath;
    }
}
