// Stand-in for Windows device management (MLDeviceManagement.CMLDeviceManagement): whether the virtual USB hub is
// present comes from the `hub` record of the radio-environment file (see Radio.cs).
using System;
using WinWiFi;

namespace MLDeviceManagement
{
    public class CMLDeviceManagement
    {
        public bool CheckMLHub()
        {
            bool present = Radio.Value("hub", "0") == "1";
            Console.WriteLine("[INFO] CheckMLHub: virtual hub " + (present ? "present" : "absent"));
            return present;
        }
    }
}
