using System.Linq;

namespace WiFiDock
{
    /// <summary>
    /// Checks of text the user types before it is sent to the dock.
    /// </summary>
    public static class ValidationFunc
    {
        #region Members
        public const int max_SSID_length = 25;
        #endregion

        #region Functions
        /// <summary>
        /// "The SSID length should be 10~25 and contain character only" (SetSSIDForm's message).
        /// </summary>
        public static bool ValidateSSID(string ssid, int max)
        {
            if (ssid == null || ssid.Length < 10 || ssid.Length > max)
                return false;
            // The checked text includes the "DIRECT-" prefix, so letters, digits and '-' are allowed.
            return ssid.All(c => (c < 128 && char.IsLetterOrDigit(c)) || c == '-');
        }
        #endregion
    }
}
