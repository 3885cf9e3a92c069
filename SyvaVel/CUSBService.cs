using System;
using System.Diagnostics;
using System.IO;

namespace SyvaVel
{
    /// <summary>
    /// Client of the USB-sharing program at APPPath + exefileName. Each call runs the program once
    /// as `exefileName command ServerIP [args]`, waits at most processTimeout ms (then kills it and
    /// answers ProcessTimeout), and parses its key=value reply into a CUSBServerInfo.
    /// </summary>
    public class CUSBService
    {
        #region Members
        // Callers append exefileName, so the folder always ends in a separator (a test runner's
        // application domain may give its base folder without one).
        public static string APPPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        public static string exefileName = "USBShare.exe";
        public string ServerIP;
        public string mUACBuffer = "";
        private int processTimeout;
        #endregion

        #region Functions
        public CUSBService(string In_IP, int In_ProcessTimeout)
        {
            ServerIP = In_IP;
            processTimeout = In_ProcessTimeout;
        }

        /// <summary>
        /// Hands the reconnect timeout and the ping time to the program.
        /// </summary>
        public CUSBServerInfo.USBServiceStatus CheckPingtime(int In_Timeout, int In_Pingtime)
        {
            return RunCommand("pingtime", In_Timeout + " " + In_Pingtime).mStatus;
        }

        /// <summary>
        /// True when the program knows the server afterwards (ServerReady, or DeviceShared when it
        /// already shares devices).
        /// </summary>
        public bool AddServer()
        {
            CUSBServerInfo.USBServiceStatus result = RunCommand("add", "").mStatus;
            return CUSBServerInfo.USBServiceStatus.ServerReady == result || CUSBServerInfo.USBServiceStatus.DeviceShared == result;
        }

        public CUSBServerInfo.USBServiceStatus ConnectServer(bool In_AutoConnect)
        {
            return RunCommand("connect", (In_AutoConnect ? "1" : "0") + " \"" + mUACBuffer + "\"").mStatus;
        }

        public CUSBServerInfo GetServerStatus()
        {
            return RunCommand("status", "");
        }

        public CUSBServerInfo DeleteServer()
        {
            return RunCommand("delete", "");
        }

        /// <summary>
        /// The sharing service writes its process id to a .pid file beside the program. It runs when
        /// that process is alive and carries the program's name, or (under Mono) is mono running it.
        /// </summary>
        public static bool checkServiceProcess()
        {
            string name = Path.GetFileNameWithoutExtension(exefileName);
            int pid;
            try
            {
                if (!int.TryParse(File.ReadAllText(APPPath + name + ".pid").Trim(), out pid))
                    return false;
                Process proc = Process.GetProcessById(pid);
                if (proc.HasExited)
                    return false;
                if (string.Equals(proc.ProcessName, name, StringComparison.OrdinalIgnoreCase))
                    return true;
                // Mono names a managed program "mono"; its command line then holds the program.
                string cmdline = "/proc/" + pid + "/cmdline";
                return File.Exists(cmdline) && File.ReadAllText(cmdline).Contains(exefileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine("[WARN] checkServiceProcess: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the program once and parses its reply. Status stays Err_Undefined when the reply has
        /// no status line or the program cannot start.
        /// </summary>
        private CUSBServerInfo RunCommand(string In_Command, string In_Args)
        {
            CUSBServerInfo info = new CUSBServerInfo();
            info.ServerIP = ServerIP;
            info.mStatus = CUSBServerInfo.USBServiceStatus.Err_Undefined;

            ProcessStartInfo psi = new ProcessStartInfo(APPPath + exefileName, (In_Command + " " + ServerIP + " " + In_Args).Trim());
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.CreateNoWindow = true;
            string reply;
            try
            {
                using (Process proc = Process.Start(psi))
                {
                    var readTask = proc.StandardOutput.ReadToEndAsync();
                    if (!proc.WaitForExit(processTimeout))
                    {
                        Console.WriteLine("[WARN] " + exefileName + " " + In_Command + " timed out after " + processTimeout + " ms");
                        try { proc.Kill(); }
                        catch (InvalidOperationException) { }
                        info.mStatus = CUSBServerInfo.USBServiceStatus.ProcessTimeout;
                        return info;
                    }
                    reply = readTask.Result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ERR] " + exefileName + " " + In_Command + ": " + ex.Message);
                return info;
            }

            foreach (string line in reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim())
                {
                    case "status":
                        CUSBServerInfo.USBServiceStatus status;
                        if (Enum.TryParse(value, out status))
                            info.mStatus = status;
                        break;
                    case "port":
                        info.Port = value;
                        break;
                    case "connected":
                        int.TryParse(value, out info.ConnectedDeviceCount);
                        break;
                    case "device":
                        string[] f = (value + "||||").Split('|');
                        info.mdeviceList.Add(new CUSBServerDeviceInfo { DeviceID = f[0], DeviceVID = f[1], DevicePID = f[2], DeviceStatus = f[3], DeviceName = f[4] });
                        break;
                }
            }
            Console.WriteLine("[INFO] " + exefileName + " " + In_Command + " " + ServerIP + ": " + info.mStatus);
            return info;
        }
        #endregion
    }
}
