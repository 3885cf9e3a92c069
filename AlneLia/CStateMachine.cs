/*
 * Declares DockState, a set of named codes with explicit hex values. CStateMachine itself holds no
 * state, and its constructor does nothing.
 */
namespace AlneLia
{
    public class CStateMachine
    {
        public CStateMachine()
        {

        }

        public enum DockState
        {
            /// <summary>
            /// The sub-state codes lie below 0x100, in 0x0A–0x1B and 0x32–0x37. The codes from
            /// launch on are multiples of 0x100, from 0x100 to 0xA00, so their low byte is zero and
            /// no two members share a value.
            /// </summary>
            checkNIC = 0X0a,     //0x0A
            SelectNIC = 0X0b,    //0x0B
            scan = 0x0C,
            p2p_scan = 0x0D,     //0x0D
            accociate = 0x0E,    //0x0E
            p2p_associate = 0x0F,//0x0F
            checkChannel = 0x10,
            p2p_checkChannel = 0x11,     //0x11
            p2p_modifyDockChannel = 0x12,//0x12
            joined = 0x13,
            link_err = 0x14,
            add_server = 0x15,
            check_server = 0x16,
            start_server = 0x17,
            server_connected = 0x18,
            UpdateSetting = 0x19,
            WaitProcess = 0x1A,
            DeviceRecover = 0x1B,
            power_line_detect = 0x32,
            dock_busy = 0x33,
            Wait_Resume = 0x34,
            Resume_DockStop = 0x35,
            Resume_DockStart = 0x36,
            delay = 0x37,
            launch = 0x100,
            joining = 0x200,
            connecting = 0x300,
            working = 0x400,
            close = 0x500,
            idle = 0x600,
            stop = 0x700,
            Suspend = 0x800,
            AutoReconnect = 0x900,
            CheckImgQuality = 0xA00,
        }
    }
}
