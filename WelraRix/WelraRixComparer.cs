using System.Collections.Generic;

namespace WelraRix
{
    public class WelraRixComparer : IEqualityComparer<CWelraRixInfo>
    {
        /// <summary>
        /// Two entries count as the same network only when both SSID and BSSID match; RSSI, channel
        /// and the other fields are ignored, so deduplication keeps one entry per pair.
        /// </summary>
        public bool Equals(CWelraRixInfo x, CWelraRixInfo y)
        {
            // Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y))
                return true;

            // Check whether any of the compared objects is null.
            if (x is null || y is null)
                return false;

            // Check whether the networks' properties are equal.
            return
                x.ssid == y.ssid &&
                x.Bssid == y.Bssid;
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.

        public int GetHashCode(CWelraRixInfo e)
        {
            if (e == null)
                return 0;

            int ssid = e.ssid == null ? 0 : e.ssid.GetHashCode();
            int bssid = e.Bssid == null ? 0 : e.Bssid.GetHashCode();
            
            // Null fields hash as 0, which agrees with Equals treating two nulls as equal.
            return ssid ^ bssid;
        }
    }
}
