using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Net.Sockets;

namespace WelraRix
{
    class CWiFiNic
    {
        #region Members
        public static string interfaceName;
        public static NetworkInterface TargetNic;

        public static String MLnic_IP;
        public static String IPv4Mask;
        public static String MAC_Address;
        #endregion

        #region Functions

        #region 네트워크 카드 Check

        // return wireless adapter
        public static Boolean CheckWiFiNic()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if (networkInterface.NetworkInterfaceType.Equals(NetworkInterfaceType.Wireless80211))
                {
                    TargetNic = networkInterface;
                    interfaceName = TargetNic.Name;
                    // PhysicalAddress.ToString gives hex digits with no separators, e.g.
                    // "245031D5A405".
                    MAC_Address = TargetNic.GetPhysicalAddress().ToString();
                    Console.WriteLine("Interface Name : " + interfaceName + " Type : " + TargetNic.Description);
                    return true;
                }
            }
            if (TargetNic != null)
            {
                TargetNic = null;
                interfaceName = "";
                MAC_Address = "";
            }
            return false;
        }

        // return whether a Wi-Fi Direct virtual adapter exists
        public static Boolean CheckWiFiDiVirNicExist()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            // An adapter counts only if netsh lists its name and its description contains "Wi-Fi
            // Direct Virtual".
            List<string> curNics = GetCurNicsName();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                if (curNics.Contains(networkInterface.Name))
                {
                    if (networkInterface.Description.Contains("Wi-Fi Direct Virtual"))
                    {
                        return true;
                    }
                }
            }
            Console.WriteLine("Not Detected to Wi-Fi Virtual nic");
            return false;
        }

        // Get cur nics by netsh cmd
        private static List<string> GetCurNicsName()
        {
            List<string> nicNames = new List<string>();
            string result;
            int cutLineCount;
            using (Process process = new Process())
            {
                // redirect the output
                ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe");
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.CreateNoWindow = true;

                process.StartInfo = startInfo;
                process.Start();

                // execute command with character code page 437 and exit last.
                string cmd = "@echo off\r\n";
                // Code page 437 keeps netsh output in plain single-byte text. The parsing below
                // looks for the header text "Admin State".
                cmd += "chcp  437\r\n";
                cmd += "netsh interface show interface\r\n";
                cmd += "exit";
                process.StandardInput.WriteLine(cmd);

                // parse output                
                result = process.StandardOutput.ReadToEnd().Replace("\0", "");
                // ReadToEnd has already waited for "exit" to close the output, so this only bounds
                // the final wait.
                process.WaitForExit(2000);
            }

            // count lines without header and footer
            result = result.Split(new[] { "Admin State" }, StringSplitOptions.RemoveEmptyEntries)[1];
            // Splits the text after "Admin State" into lines, then skips the rest of the header
            // and the dash line; the adapter rows are all the lines after them. If the header is
            // missing, the split has no second part and throws.
            var nicInfos = result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            cutLineCount = nicInfos.Count() - 2;

            // select lines without header and footer
            foreach (var line in nicInfos.Skip(2).Take(cutLineCount).ToArray())
            {
                // The columns are admin state, state, type and name. Names can hold spaces, so
                // tokens from the fourth on are rejoined, e.g. "Enabled Connected Dedicated Wi-Fi
                // 2" gives "Wi-Fi 2".
                var nicInfo = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var nicName = string.Join(" ", nicInfo.Skip(3));
                nicNames.Add(nicName);
            }

            return nicNames;
        }

        public static Boolean ShowIsConnection()
        {
            // Detects the adapter again on every call: a NetworkInterface object holds the state
            // it was read with. A false result returns here, so TargetNic is set below.
            if (!CheckWiFiNic()) return false;
            return TargetNic.OperationalStatus == OperationalStatus.Up;
        }

        /// <summary>
        /// Stores the first IPv4 unicast address and its mask and skips IPv6. Returns false when
        /// the adapter is down or has no IPv4 address.
        /// </summary>
        public static Boolean GetIPAddress() // if success, return true
        {
            if (ShowIsConnection())
            {
                foreach (var ip in TargetNic.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily.Equals(AddressFamily.InterNetwork))
                    {
                        MLnic_IP = ip.Address.ToString();
                        IPv4Mask = ip.IPv4Mask.ToString();
                        return true;    
                    }
                }
            }            
            return false;
        }

        #endregion
        #endregion
    }
}
