/*
 * Describes a USB sharing server (its name, IP, listening port, status and list of shared devices)
 * and each device it exposes. It also provides a comparer that treats two server records as equal
 * when their ServerIP strings match, so hashed collections or Distinct can merge duplicate
 * discoveries of one address. Status values carry Description attributes for display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SyvaVel
{
    public class CUSBServerDeviceInfo {

        public string DeviceID = null;      //Device Instance ID of USB device        
        public string DeviceVID = null;
        public string DevicePID = null;
        public string DeviceStatus = null;
        public string DeviceName = null;
        public string DeviceDescription = null;

    }

    public class CUSBServerInfo {

        public string ServerID = "";    // Name of PC
        public string ServerIP = "";    // IP address of PC
        /// <summary>
        /// Defaults to 0, which matches no named member because the enum starts at 1.
        /// </summary>
        public USBServiceStatus mStatus;
        public string Port = null;      // Port number on which the Server service is listening
        public List<CUSBServerDeviceInfo> mdeviceList = new List<CUSBServerDeviceInfo>();
        public int ConnectedDeviceCount = 0;

        public enum USBServiceStatus {
            [Description("Device(s) ready to be used by client")]
            DeviceShared = 1,
            [Description("Device Shared is currently connected for client")]
            DeviceConnected = 2,
            [Description("Device Shared is currently Busy and hence unavailable for Client")]
            DeviceBusy = 3,
            [Description("Server has no Devices to be shared")]
            NoDeviceShared = 4,
            [Description("Service is Ready and listening at port ")]
            ServerReady = 5,
            [Description("Client has disconnected Devices / Crashed, restart Server")]
            ClientCrash = 6,
            [Description("No Server available in network to connect")]
            NoServerFound = 7,
            [Description("Client timed out, Please try again !")]
            ProcessTimeout = 8,
            /// <summary>
            /// checkPing, clientReady and the two Err_ values carry no Description attribute.
            /// </summary>
            checkPing =9,
            clientReady = 10,
            [Description("No USB device found")]
            DeviceStateUnknown = 11,
            [Description("DORSATOR server is Enabled")]
            SrvConnected = 12,
            [Description("DORSATOR server is not Enabled")]
            SrvNotReady = 13,
            [Description("DORSATOR server is not Enabled")]
            SrvUnmanaged = 14,
            Err_Connection = 15,
            Err_Undefined = 16
        }
    }
    /// <summary>
    /// Identity is the ServerIP alone, so records with the same address but a different ServerID,
    /// port or device list count as one server.
    /// </summary>
    public class SyvaVelServerCmparer : IEqualityComparer<CUSBServerInfo>
    {
        public bool Equals(CUSBServerInfo x, CUSBServerInfo y)
        {
            if (Object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
            {
                return false;
            }
            // String == is ordinal and case-sensitive, and two records whose ServerIP is null
            // compare equal.
            return (x.ServerIP == y.ServerIP) ? true : false;
        }

        public int GetHashCode(CUSBServerInfo e)
        {
            if (Object.ReferenceEquals(e, null))
            {
                return 0;
            }
            // Matches Equals: equal IPs give equal hashes, and a null IP hashes to 0, as a null
            // record does.
            return e.ServerIP == null ? 0 : e.ServerIP.GetHashCode();
        }
    }
}
