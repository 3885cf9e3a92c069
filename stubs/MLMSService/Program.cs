// Stands in for the MLMS Windows service: the local service that applies the SM768 image quality,
// mutes its audio, checks the network adapter's power setting and resets the virtual USB hub on
// the app's request. It talks to the app only through the pipe ini (MLMSIIni.CIfINI.ini_path_MLMS_pipe):
// it marks itself available and ready, takes each command written to [AppCtrl] CmdType, logs the
// command's name to MLMS_service.log beside the ini, writes its status and sets CmdType back to 0.
// It runs until it is killed.
using System;
using System.IO;
using System.Threading;
using MLMSIIni;
using MLMsg;

namespace MLMSService
{
    class Program
    {
        #region Members
        static readonly string ini_path = CIfINI.ini_path_MLMS_pipe;
        static readonly string log_path = Path.Combine(Path.GetDirectoryName(ini_path), "MLMS_service.log");
        #endregion

        #region Functions
        static void Main(string[] args)
        {
            CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 0, ini_path);
            CIfINI.SetIniInt(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_Status, (int)CPipeMsg.MLMSStatus.OK_0, ini_path);
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, true, ini_path);
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, true, ini_path);
            Console.WriteLine("[INFO] MLMS service stand-in running on " + ini_path);

            while (true)
            {
                Thread.Sleep(100);
                // Written only when it is not already set, so that the service does not rewrite the
                // file while the app is writing a command.
                if (!CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, ini_path))
                    CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, true, ini_path);

                CPipeMsg.MLPipeMsgType cmd = (CPipeMsg.MLPipeMsgType)CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 0, ini_path);
                if (cmd == CPipeMsg.MLPipeMsgType.Standby)
                    continue;

                File.AppendAllText(log_path, cmd + Environment.NewLine);
                Console.WriteLine("[INFO] Command " + cmd);
                CIfINI.SetIniInt(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_Status, (int)CPipeMsg.MLMSStatus.OK_0, ini_path);
                CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 0, ini_path);
                CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, true, ini_path);
            }
        }
        #endregion
    }
}
