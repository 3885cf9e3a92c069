using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using MLMsg;

namespace MLMSIIni
{
    /// <summary>
    /// Managed INI reader/writer with the private-profile semantics: section and key names are
    /// case-insensitive, a missing file, section or key gives the default, and a Set creates the
    /// file, its folder, the section and the key. The app and the MLMS service share the pipe ini
    /// from two processes, so each Set rewrites the whole file under a lock file and retries
    /// briefly on IOException.
    /// </summary>
    public static class CIfINI
    {
        #region Members
        public static readonly string ini_path_MLMS_pipe = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MLMS", "MLMS_pipe.ini");

        private const int RetryCount = 100;
        private const int RetryDelayMs = 20;
        private const int StaleLockMs = 2000;
        #endregion

        #region Functions
        public static bool IsIniFileExist(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(LocalPath(path));
        }

        public static string GetIniStr(string section, string key, string defaultValue, string path)
        {
            string value = ReadValue(section, key, path);
            return value ?? defaultValue;
        }

        /// <summary>
        /// A missing or empty value gives the default; otherwise the leading integer, 0 when none.
        /// </summary>
        public static int GetIniInt(string section, string key, int defaultValue, string path)
        {
            string value = ReadValue(section, key, path);
            if (string.IsNullOrEmpty(value))
                return defaultValue;
            int end = (value[0] == '-' || value[0] == '+') ? 1 : 0;
            while (end < value.Length && char.IsDigit(value[end]))
                end++;
            int result;
            return int.TryParse(value.Substring(0, end), out result) ? result : 0;
        }

        /// <summary>
        /// "1" or "true" (any case) is true; anything else, or a missing key, is false.
        /// </summary>
        public static bool GetIniBool(string section, string key, string path)
        {
            string value = ReadValue(section, key, path);
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static void SetIniStr(string section, string key, string value, string path)
        {
            WriteValue(section, key, value, path);
        }

        public static void SetIniInt(string section, string key, int value, string path)
        {
            WriteValue(section, key, value.ToString(), path);
        }

        public static void SetIniBool(string section, string key, bool value, string path)
        {
            WriteValue(section, key, value ? "1" : "0", path);
        }

        /// <summary>
        /// Windows-style paths ("\\" separators) are mapped to this system's separator.
        /// </summary>
        private static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static string SectionName(string line)
        {
            string t = line.Trim();
            int end = t.IndexOf(']');
            return (t.StartsWith("[") && end > 0) ? t.Substring(1, end - 1).Trim() : null;
        }

        /// <summary>
        /// Key part of a "key=value" line, null for comments and lines without '='.
        /// </summary>
        private static string KeyName(string line)
        {
            string t = line.Trim();
            int eq = t.IndexOf('=');
            return (eq < 0 || t.StartsWith(";")) ? null : t.Substring(0, eq).Trim();
        }

        private static string[] ReadLines(string path)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                }
                catch (IOException) when (i < RetryCount)
                {
                    Thread.Sleep(RetryDelayMs);
                }
            }
        }

        /// <summary>
        /// Value of the first matching key in the first matching section, null when missing.
        /// </summary>
        private static string ReadValue(string section, string key, string path)
        {
            if (!IsIniFileExist(path))
                return null;
            bool inSection = false;
            foreach (string line in ReadLines(LocalPath(path)))
            {
                string name = SectionName(line);
                if (name != null)
                {
                    inSection = string.Equals(name, section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                if (inSection && string.Equals(KeyName(line), key, StringComparison.OrdinalIgnoreCase))
                {
                    string value = line.Substring(line.IndexOf('=') + 1).Trim();
                    if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                        value = value.Substring(1, value.Length - 2);
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the key's line, or adds it after the section's last entry, or adds the section
        /// at the end; every other line is kept as it was.
        /// </summary>
        private static List<string> SetLine(List<string> lines, string section, string key, string value)
        {
            int sectionStart = -1;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string name = SectionName(lines[i]);
                if (name != null)
                {
                    if (sectionStart >= 0)
                        break;
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    {
                        sectionStart = i;
                        insertAt = i + 1;
                    }
                    continue;
                }
                if (sectionStart < 0)
                    continue;
                if (string.Equals(KeyName(lines[i]), key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = key + "=" + value;
                    return lines;
                }
                if (lines[i].Trim().Length > 0)
                    insertAt = i + 1;
            }
            if (sectionStart < 0)
            {
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            return lines;
        }

        /// <summary>
        /// Whole-file rewrite: the lock file (created exclusively, deleted on close) keeps the
        /// other process from rewriting at the same time, and the new text replaces the file in one
        /// step so that a reader sees either the old or the new file.
        /// </summary>
        private static void WriteValue(string section, string key, string value, string path)
        {
            string file = LocalPath(path);
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            string lockFile = file + ".lock";
            string tmpFile = file + ".tmp";
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new FileStream(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                    {
                        List<string> lines = SetLine(new List<string>(ReadLines(file)), section, key, value);
                        File.WriteAllLines(tmpFile, lines, new UTF8Encoding(false));
                        if (File.Exists(file))
                            File.Replace(tmpFile, file, null);
                        else
                            File.Move(tmpFile, file);
                    }
                    return;
                }
                catch (IOException) when (i < RetryCount)
                {
                    // A lock left by a killed process is broken once it is old enough.
                    try
                    {
                        if (File.Exists(lockFile) && (DateTime.UtcNow - File.GetLastWriteTimeUtc(lockFile)).TotalMilliseconds > StaleLockMs)
                            File.Delete(lockFile);
                    }
                    catch (IOException) { }
                    Thread.Sleep(RetryDelayMs);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Section and key names of the MLMS pipe ini.
    /// </summary>
    public static class CMSSrvIni
    {
        public const string Section_SrvCtrl = "SrvCtrl";
        public const string key_IsAviable = "IsAviable";
        public const string key_IsReady = "IsReady";
        public const string key_Status = "Status";
        public const string Section_AppCtrl = "AppCtrl";
        public const string Key_CmdType = "CmdType";
        public const string ini_SM768_sectionName = "SM768";
        public const string Key_NetTopH = "NetTopH";
        public const string Key_NetTopL = "NetTopL";
        public const string Key_NetVidH = "NetVidH";
        public const string Key_NetVidL = "NetVidL";
        public const string Key_ReEncode = "ReEncode";
    }

    /// <summary>
    /// The service's flags as read from the pipe ini.
    /// </summary>
    public class CMSSrvState
    {
        public bool m_aviable;
        public bool m_ready;
        public CPipeMsg.MLMSStatus m_status;
    }
}
