namespace MLDockCtrl
{
    /// <summary>
    /// The dock's radio settings, one SSH command each (through CDockCtrl). Set values take effect
    /// when the dock reboots.
    /// </summary>
    public static class CDockInfo
    {
        #region Functions
        /// <summary>
        /// The SSID the dock broadcasts, or "" when the dock cannot be asked.
        /// </summary>
        public static string GetDockSSID(string In_DockIP)
        {
            return CDockCtrl.RunDockCommand(In_DockIP, "get_ssid") ?? "";
        }
        public static bool SetDockSSID(string In_DockIP, string In_SSID)
        {
            return "OK" == CDockCtrl.RunDockCommand(In_DockIP, "set_ssid " + In_SSID);
        }
        /// <summary>
        /// The dock's centre frequency in MHz as text, e.g. "5180", or "" when the dock cannot be asked.
        /// </summary>
        public static string GetCurFreq(string In_DockIP)
        {
            return CDockCtrl.RunDockCommand(In_DockIP, "get_freq") ?? "";
        }
        public static bool SetDockFreq(string In_DockIP, string In_Freq)
        {
            return "OK" == CDockCtrl.RunDockCommand(In_DockIP, "set_freq " + In_Freq);
        }
        #endregion
    }
}
