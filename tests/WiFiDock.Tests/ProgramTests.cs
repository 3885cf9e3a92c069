/*
 * Runs Program's private start-up methods by reflection against a fresh temporary folder, after
 * seeding an outdated Setting.ini and month-named log folders. It then checks the stored version
 * and SSID, and which log folders are left.
 */
using System;
using System.IO;
using System.Reflection;
using AlneLia;
using Xunit;

namespace WiFiDock.Tests
{
    /// <summary>
    /// Program's start-up steps on a settings folder of the test's own. Mono reads HOME once per
    /// process, so the folder is given to Program.UserDocPath instead of to SetDirPath through HOME.
    /// </summary>
    public class ProgramTests
    {
        static readonly Type program = typeof(SettingForm).Assembly.GetType("WiFiDock.Program");

        static object Call(string name)
        {
            // Only non-public static methods with no parameters are found; an unknown name makes
            // GetMethod return null and the call throw.
            return program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void Start_ReplacesSettingOfOtherVersion_KeepsLogsOfThisAndLastMonthOnly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wifidock-start-" + Guid.NewGuid().ToString("N"));
            // Log folders are named by year and month in yyyyMM form, taken from the local clock.
            string log = Path.Combine(dir, DateTime.Now.ToString("yyyyMM"), "Debuglog_old.bin");
            string lastMonth = Path.Combine(dir, DateTime.Now.AddMonths(-1).ToString("yyyyMM"));
            string twoMonthsAgo = Path.Combine(dir, DateTime.Now.AddMonths(-2).ToString("yyyyMM"));
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.WriteAllText(log, "log");
            Directory.CreateDirectory(lastMonth);
            Directory.CreateDirectory(twoMonthsAgo);
            // The seeded version differs from the assembly's, so the settings are expected to be
            // replaced, and the SSID with them.
            File.WriteAllText(Path.Combine(dir, "Setting.ini"), "[FormSetting]\nversion=0.9.0.0\n[Dock]\nSSID=DIRECT-Old0001\n");
            // Set before either call, since both work under this folder.
            program.GetProperty("UserDocPath").SetValue(null, dir);
            try
            {
                Assert.True((bool)Call("SettingDirPathCheck"));
                Call("SetDebugLogDirPath");

                string version = program.Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
                Assert.Equal(version, SetupIni.GetIniStr("FormSetting", "version"));
                Assert.Equal("DIRECT-Dock0001", SetupIni.GetIniStr("Dock", "SSID"));
                Assert.True(File.Exists(log));
                Assert.True(Directory.Exists(lastMonth));
                // Only the folder two months back should be gone.
                Assert.False(Directory.Exists(twoMonthsAgo));
            }
            finally
            {
                // Runs even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
