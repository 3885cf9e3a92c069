namespace AlneLia
{
    /// <summary>
    ///  Define the dock setting information.
    /// </summary>
    public class CMLDockSettingInfo
    {
        /// <summary>
        /// dock SSID.
        /// </summary>
        public string SSID;

        /// <summary>
        /// dock password.
        /// </summary>
        public string PASSWD;
    }
}
