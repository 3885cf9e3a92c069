/*
 * Plain data holders for link details: a base with a speed value and a Wi-Fi subclass adding
 * signal and channel fields.
 */
using System;


namespace WelraRix
{
    public class CMLLinkInfo
    {
        #region Members

        public long speed;

        #endregion
    }
    public class CMLWiFiLinkInfo : CMLLinkInfo
    {
        #region Members

        public int rssi = -99;
        public int channel;
        public ulong dot11PhyType;
        public UInt32 wlanSignalQuality;

        #endregion
    }
}
