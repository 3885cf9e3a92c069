using System;
using Renci.SshNet;

using AlneLia;

namespace MLDockCtrl
{
    /// <summary>
    /// Commands to the dock over SSH. Each call opens one session, runs one command and closes it;
    /// the port, user and password come from the [SSH] section of Setting.ini.
    /// </summary>
    public static class CDockCtrl
    {
        #region Members
        /// <summary>
        /// Connect and command timeout in ms. Zero or less keeps SSH.NET's own default.
        /// </summary>
        public static int msSshTimeout;
        public const int DefaultSshPort = 22;
        #endregion

        #region Functions
        public static bool RebootDock(string In_DockIP)
        {
            Console.WriteLine("[INFO] RebootDock: " + In_DockIP);
            return "OK" == RunDockCommand(In_DockIP, "reboot");
        }

        /// <summary>
        /// Runs one command on the dock and returns its trimmed output, or null when the dock
        /// cannot be reached, refuses the login, times out or ends the command with a non-zero status.
        /// </summary>
        internal static string RunDockCommand(string In_DockIP, string In_Command)
        {
            int port = SetupIni.GetIniInt("SSH", "Port");
            string user = SetupIni.GetIniStr("SSH", "User");
            if (port <= 0)
                port = DefaultSshPort;
            try
            {
                var info = new ConnectionInfo(In_DockIP, port, user, new PasswordAuthenticationMethod(user, SetupIni.GetIniStr("SSH", "Password")));
                if (msSshTimeout > 0)
                    info.Timeout = TimeSpan.FromMilliseconds(msSshTimeout);
                using (var client = new SshClient(info))
                {
                    client.Connect();
                    using (var cmd = client.CreateCommand(In_Command))
                    {
                        if (msSshTimeout > 0)
                            cmd.CommandTimeout = TimeSpan.FromMilliseconds(msSshTimeout);
                        string reply = cmd.Execute().Trim();
                        client.Disconnect();
                        if (cmd.ExitStatus != 0)
                        {
                            Console.WriteLine("[ERR] dock " + In_DockIP + " '" + In_Command + "' exit " + cmd.ExitStatus + ": " + cmd.Error.Trim());
                            return null;
                        }
                        Console.WriteLine("[INFO] dock " + In_DockIP + " '" + In_Command + "': " + reply);
                        return reply;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[ERR] dock " + In_DockIP + ":" + port + " '" + In_Command + "': " + e.Message);
                return null;
            }
        }
        #endregion
    }
}
