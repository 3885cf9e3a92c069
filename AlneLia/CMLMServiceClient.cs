/*
 * Talks to a separate service only through keys in a shared INI file at CIfINI.ini_path_MLMS_pipe.
 * Queries read the availability, ready and status values from the SrvCtrl section, and commands
 * are written as a CmdType integer in the AppCtrl section. SendCmd is the only method here that
 * writes CmdType, and it clears the ready flag each time. SendControlCmd wraps SendCmd in a
 * polling loop: before writing, it waits for the file to exist, for the service to report itself
 * available, and for the ready-plus-Standby condition. The SM768 quality values live in their own
 * section and are written before their command is sent.
 */
using System;
using MLMSIIni;
using MLMsg;

namespace AlneLia
{
    public  class CMLMServiceClient 
    {
        /// <summary>
        /// Holds the result of the most recent CheckIniFile call and is written only there.
        /// SendControlCmd calls CheckIniFile on each retry, so this reflects the last try.
        /// </summary>
        public MLMsg.CPipeMsg.MLMSStatus mSrvStatus;

        /// <summary>
        /// Read once, when the class is first used. A later change to CIfINI.ini_path_MLMS_pipe is
        /// not seen by this class.
        /// </summary>
        static string ini_path = CIfINI.ini_path_MLMS_pipe;
        /// <summary>
        /// Returns true only for OK_0. A missing file gives No_service, and a file whose availability
        /// flag reads false gives fail. mSrvStatus is set on every path.
        /// </summary>
        public bool CheckIniFile()
        {
            if (CIfINI.IsIniFileExist(ini_path))
            {
                if (IsServerOn())
                {
                    mSrvStatus = CPipeMsg.MLMSStatus.OK_0 ;
                    return true;
                }
                else
                    mSrvStatus = CPipeMsg.MLMSStatus.fail;
            }
            else
                mSrvStatus = CPipeMsg.MLMSStatus.No_service;
            return false;
        }
        public bool IsServerOn()
        {
            return CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, ini_path);
        }
        /// <summary>
        /// Ready needs both the ready flag and a command type of Standby (0). A missing command key
        /// reads as 1, so an empty section counts as not ready.
        /// </summary>
        public bool IsSeverReady()
        {
            if (CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, ini_path)
                && CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl , CMSSrvIni.Key_CmdType, 1, ini_path) == (int)CPipeMsg.MLPipeMsgType.Standby)
                return true;
            return false;
        }
        /// <summary>
        /// Each field comes from a separate INI read, so the three values are not taken as one
        /// atomic snapshot. A missing status key yields MLMSStatus.undefined.
        /// </summary>
        public CMSSrvState GetServiceState()
        {
            CMSSrvState state = new CMSSrvState
            {
                m_aviable = CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, ini_path),
                m_ready = CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, ini_path),
                m_status = (CPipeMsg.MLMSStatus)CIfINI.GetIniInt(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_Status, (int)CPipeMsg.MLMSStatus.undefined, ini_path)
            };
            return state;
        }
        /// <summary>
        /// The ready flag is cleared before the command is written, and nothing in this class sets
        /// it back to true. IsSeverReady therefore stays false until something else rewrites the
        /// file, which keeps SendControlCmd from writing a new command over one still pending.
        /// </summary>
        public static void SendCmd(CPipeMsg.MLPipeMsgType in_cmd)
        {
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, false, ini_path);
            CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, (int)in_cmd, ini_path);
        }
        /// <summary>
        /// Writes the five values first, so they are in the file before the command appears. The
        /// SetSMIQuality command then goes straight through SendCmd, without the existence,
        /// availability and ready checks that SendControlCmd makes.
        /// </summary>
        public void SetSMI768Quality(CSM768Quality in_Quality)
        {
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetTopH, in_Quality.QualityForNetTopHigh , ini_path);
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetTopL, in_Quality.QualityForNetTopLow, ini_path);
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetVidH, in_Quality.QualityForNetVidHigh, ini_path);
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetVidL, in_Quality.QualityForNetVidLow, ini_path);
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_ReEncode, in_Quality.ReEncodeQulity, ini_path);
            SendCmd(CPipeMsg.MLPipeMsgType.SetSMIQuality);
        }
        /// <summary>
        /// A missing key falls back to 80, except NetVidLow, which falls back to 70.
        /// </summary>
        public CSM768Quality GetSMI768Quality()
        {

            CSM768Quality quality = new CSM768Quality 
            {
                QualityForNetTopHigh =      CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetTopH,80, ini_path),
                QualityForNetTopLow =       CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetTopL, 80, ini_path),
                QualityForNetVidHigh =      CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetVidH, 80, ini_path),
                QualityForNetVidLow =       CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_NetVidL, 70, ini_path),
                ReEncodeQulity =            CIfINI.GetIniInt(CMSSrvIni.ini_SM768_sectionName, CMSSrvIni.Key_ReEncode, 80, ini_path),
            };
            return quality;
        }

        /// <summary>
        /// Static and writable, so one value is shared by every instance. With the 200 ms pause per
        /// try, 50 tries bound the wait at about 10 s.
        /// </summary>
        public static int setTimeOutCounter = 50;
        public bool SetSM768MicDisabled()
        {
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.DisableSMIAudio);
        }

        public bool CheckNicPowerConfig()//確認電源設定正確
        {       //"Allow the computer to turn off this device to save power" is NOT checked.       
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.CheckNetAdpaterPower);
        }
        public bool ResetVirtualHub()
        {
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.ResetVirtualHub);
        }
        /// <summary>
        /// Each pass reruns CheckIniFile, which also updates mSrvStatus, and then IsSeverReady; the
        /// command is written only when both pass. The post-increment makes the loop run at most
        /// TimeoutCounter times. A count of zero or less sends nothing and returns false.
        /// </summary>
        private bool SendControlCmd(int TimeoutCounter, CPipeMsg.MLPipeMsgType tarPipeMsg) 
        {
            int timeoutConter = 0;
            bool Cmd_isSend = false;//命令並沒有送到服務端
            while (timeoutConter++ < TimeoutCounter && (!Cmd_isSend))
            {
                if (CheckIniFile())
                {
                    if (IsSeverReady())
                    {
                        SendCmd(tarPipeMsg);
                        Cmd_isSend = true;
                    }
                }
                // The pause also runs after a successful send, so even an immediate success
                // returns after at least 200 ms.
                System.Threading.Thread.Sleep(200); //等待兩百毫秒 
            }
            if (Cmd_isSend)
                Console.WriteLine("[INFO] Send " + tarPipeMsg.ToString() + " cmd to service ini!!");
            else
                Console.WriteLine("[WARN] Wait timeout for Service ini setting, Fail to send " + tarPipeMsg.ToString() + " to service");
            return Cmd_isSend;
        }
    }
}
