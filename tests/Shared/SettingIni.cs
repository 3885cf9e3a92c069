using System;
using System.IO;
using AlneLia;

/// <summary>
/// A Setting.ini for one test: written to a fresh temp folder and made the one SetupIni reads.
/// </summary>
public static class SettingIni
{
    /// <summary>
    /// Starts from baseText (null for an empty file), sets each (section, key, value) through
    /// SetupIni, and returns the file's path.
    /// </summary>
    public static string Write(string baseText, params (string Section, string Key, string Value)[] keys)
    {
        string dir = Path.Combine(Path.GetTempPath(), "wifidock-setting-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        SetupIni.Fullfilepath = Path.Combine(dir, SetupIni.filename);
        File.WriteAllText(SetupIni.Fullfilepath, baseText ?? "");
        foreach (var k in keys)
            SetupIni.SetIniStr(k.Section, k.Key, k.Value);
        return SetupIni.Fullfilepath;
    }
}
