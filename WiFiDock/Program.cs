/*
 * Starts the dock application. It builds a per-user folder under Documents, makes sure a versioned
 * settings INI exists there, and prunes monthly log folders. It then reads language and
 * message-box options from that INI and allows only one running instance through a named mutex.
 * Before showing DockForm it checks that the service executable and its process are present.
 * Console output can go to a new console window or to a debug file, depending on the INI's
 * DebugMode value.
 */
using Microsoft.Win32.SafeHandles;
using AlneLia;
using SyvaVel;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using MsgIdx = AlneLia.CMLUIUX.Message_ContentIdx;

namespace WiFiDock
{
    static class Program
    {
   
        [DllImport("user32", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string strclassName, string strWindowName);

        const int MY_CODE_PAGE = 437;
        const uint GENERIC_WRITE = 0x40000000;
        const uint FILE_SHARE_WRITE = 0x2;
        const uint OPEN_EXISTING = 3;
        const uint StdOutputHandle = 0xFFFFFFF5;

        [DllImport("kernel32.dll", EntryPoint = "AllocConsole", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        static extern int AllocConsole();

        [DllImport("Kernel32")]
        public static extern void FreeConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            uint lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            uint hTemplateFile
);
        [DllImport("kernel32.dll")]
        static extern IntPtr GetStdHandle(uint nStdHandle);

        [DllImport("kernel32.dll")]
        static extern void SetStdHandle(uint nStdHandle, IntPtr handle);

         /// <summary>
         /// Set by SetDirPath to the Documents folder plus ProductName; every later path is built
         /// from it, so SetDirPath must run first.
         /// </summary>
         public static string UserDocPath { get; private set; }
         public static DockForm DkForm;

        // for clean log
        public static DebugConsole Dwriter;
        /// <summary>
        /// Holds the year and month as six digits, and names the log subfolder kept for the current
        /// month.
        /// </summary>
        static string DebugLogDir;
        /// <summary>
        /// The same six digits for the month before; SetDebugLogDirPath keeps this folder as well.
        /// </summary>
        static string DebugLogDir_LastMonth;
        /// <summary>
        /// Starts as a bare file name. In mode D2, SetDebugMode turns it into a full path under the
        /// current month's folder.
        /// </summary>
        static string DebugfileName;
        /// <summary>
        /// Becomes true only once mode D2 has sent Console output to Dwriter.
        /// </summary>
        public static bool isSetOutput;

        static Program()
        {
            // ToString("u") gives "yyyy-MM-dd HH:mm:ssZ". Stripping ':', ' ', '-' and 'Z' leaves
            // "yyyyMMddHHmmss", and Substring(0, 6) keeps "yyyyMM".
            DebugLogDir = DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "").Substring(0, 6);
            DebugLogDir_LastMonth = DateTime.Now.AddMonths(-1).ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "").Substring(0, 6);
            // Uses the full 14-digit stamp, so each start gets its own name, such as
            // "Debuglog_yyyyMMddHHmmss.bin".
            DebugfileName = "Debuglog_" + DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "") + ".bin";
            isSetOutput = false;
        }

        /// <summary>
		/// The main entry point for the application.
        /// 應用程序的主要進入點。
		/// </summary>
		[STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);  


            
            // SettingDirPathCheck and SetDebugLogDirPath both need UserDocPath, so this must come
            // before them.
            SetDirPath();

            // This also sets SetupIni.Fullfilepath, which the GetIniInt calls below depend on.
            if (!SettingDirPathCheck())
            {
                // The UI language is only read from the INI further down, so this message uses the
                // English index.
                MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_SettingDirPathCheck].Title[(int)CMLUIUX.Message_languageIdx.English],
                                                                CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_SettingDirPathCheck].Context[0, (int)CMLUIUX.Message_languageIdx.English] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_SettingDirPathCheck].Context[1, (int)CMLUIUX.Message_languageIdx.English],
                                                                AlneLia.CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_SettingDirPathCheck].CMsgBoxType,
                                                                false);
                return;
            }

            // Runs on every start, before the instance check. A second copy that is about to exit
            // still prunes log folders.
            SetDebugLogDirPath();
            // From here on, every message indexes its Title and Context by this INI value, not by
            // a fixed language.
            MessageForm.MsgBoxLanguage = SetupIni.GetIniInt("FormSetting", "UI_Language");
            MessageForm.MsgFormShow = SetupIni.GetIniInt("FormSetting", "MsgForm_Hide");
            MessageForm.SetLogoPic = WiFiDock.Properties.Resources.newLogo;
            MessageForm.SetIcon = Properties.Resources.Obvivan_logo_256x256;


            bool mutexResult;

            // The mutex is named by ProductName, and mutexResult is true only when this process
            // created it. The using block holds it until Application.Run returns.
            using (var mutex = new System.Threading.Mutex(false, Application.ProductName, out mutexResult))
            {
                if (mutexResult)
                {
                    // APPPath and exefileName are joined with no separator added here.
                    if (!System.IO.File.Exists(SyvaVel.CUSBService.APPPath + SyvaVel.CUSBService.exefileName))
                    {
                        MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_FileNotExists].Title[MessageForm.MsgBoxLanguage],
                                                                CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_FileNotExists].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_FileNotExists].Context[1, MessageForm.MsgBoxLanguage],
                                                                AlneLia.CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_FileNotExists].CMsgBoxType,
                                                                false);
                        return;
                    }


                    if (!CUSBService.checkServiceProcess())
                    {
                        MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_checkServiceProcess].Title[MessageForm.MsgBoxLanguage],
                                                                CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_checkServiceProcess].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_checkServiceProcess].Context[1, MessageForm.MsgBoxLanguage],
                                                                AlneLia.CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_checkServiceProcess].CMsgBoxType,
                                                                false);
                        return;
                    }

                    //=== Check Debug Mode ====

                    SetDebugMode();

                    // DockForm is built after SetDebugMode, so its own Console output already goes
                    // to the chosen target.
                    DkForm = new DockForm();
                    System.Threading.Thread.Sleep(100);
                    Application.Run(DkForm);
                }
                else
                {
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_DuplicateApp].Title[MessageForm.MsgBoxLanguage],
                                                                    CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_DuplicateApp].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_DuplicateApp].Context[1, MessageForm.MsgBoxLanguage],
                                                                    CMLUIUX.mMsgBoxStr[(int)MsgIdx.Program_Main_DuplicateApp].CMsgBoxType,
                                                                    false);
                    // App is already running! Bye.
                    return;
                }
            }

            // Reached only after Application.Run returns. Each early return above skips this line.
            Console.WriteLine("[INFO] - - - End of Console - - -");
        }


        /// <summary>
        /// Chooses the Console target from the INI's DebugMode string. Only "D1" and "D2" change
        /// anything, and any other value keeps the default output.
        /// </summary>
        static void SetDebugMode()
        {
            switch(SetupIni.GetIniStr("FormSetting", "DebugMode"))
            {
                case "D1":
                    CreateConsole();
                    Console.WriteLine("[INFO] Open Console Form");
                    break;
                case "D2":
                    // Builds the full path in the folder that SetDebugLogDirPath has already
                    // created.
                    DebugfileName = UserDocPath + "\\" + DebugLogDir + "\\" + DebugfileName;

                    // Removes an old file with the same name so the new log starts empty.
                    if (File.Exists(DebugfileName))
                        File.Delete(DebugfileName);

                    Dwriter = new DebugConsole(DebugfileName);
                    // Every later Console.Write in the process now goes through Dwriter.
                    Console.SetOut(Dwriter);
                    isSetOutput = true;
                    // Flushing each write keeps the log file current even if the process ends
                    // suddenly.
                    Dwriter.AutoFlush = true;
                    Console.WriteLine("[INFO] Record console output : " + DebugfileName);
                    break;
                default:
                    Console.WriteLine("[INFO] Normal output console");
                    break;
            }
        }

        static void SetDirPath()
        {
            // SpecialFolder.Personal is the user's Documents folder. ProductName keeps this app's
            // data in its own subfolder.
            UserDocPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Application.ProductName;
            Console.WriteLine("[INFO] " + UserDocPath);

            if (!System.IO.Directory.Exists(UserDocPath))
                {
                    System.IO.Directory.CreateDirectory(UserDocPath);
                }
                else
                {
                    Console.WriteLine("[INFO] " + Application.ProductName + "dir exists, no need to create");
                }
        }

        /// <summary>
        /// Keeps the existing INI only if its "version" key equals ProductVersion. Otherwise it
        /// deletes the file and writes the embedded Setting resource again. Example: a file saved
        /// by an older build has a different version string, so it is replaced and any user edits
        /// in it are lost. Returns whether the file exists at the end.
        /// </summary>
        static bool SettingDirPathCheck()
        {
            SetupIni.Fullfilepath = UserDocPath + "\\" + SetupIni.filename;
           
            string SettingPath = SetupIni.Fullfilepath;
            bool createsetting = true;

            if (System.IO.File.Exists(SettingPath))
            {
                // This read works only because Fullfilepath was set just above.
                string SettingFIleVersion = SetupIni.GetIniStr("FormSetting", "version");
               
                if (SettingFIleVersion != Application.ProductVersion)
                {
                    System.IO.File.Delete(SettingPath);
                    Console.WriteLine("[INFO] The version of setting file is different!! Deleting the exist file...");
                }
                else
                {
                    Console.WriteLine("[INFO] Not Need to create setting file");
                    createsetting = false;
                }
            }

            if (createsetting)
            {
                // File.Create overwrites any file at this path, and the using block disposes the
                // stream even if AddText throws.
                using (System.IO.FileStream fs = System.IO.File.Create(SettingPath))
                {
                    string settingStr = Properties.Resources.Setting;
                    AddText(fs, settingStr);
                    fs.Close();
                }
                //Write New Setting File version
                SetupIni.SetIniStr("FormSetting", "version", Application.ProductVersion);
            }

            return System.IO.File.Exists(SettingPath);
        }

        /// <summary>
        /// Creates this month's log folder, then recursively deletes every subfolder of UserDocPath
        /// except this month's and last month's. Example: with "yyyyMM" folders for the current
        /// month, the month before and two months back, only the oldest is removed. Any non-log
        /// subfolder is removed too, but the INI file is kept because GetDirectories lists only
        /// folders.
        /// </summary>
        static void SetDebugLogDirPath()
        {
            string DebugfilePath = UserDocPath + "\\" + DebugLogDir;

            if (!System.IO.Directory.Exists(DebugfilePath))
            {
                System.IO.Directory.CreateDirectory(DebugfilePath);
                Console.WriteLine("[INFO] Create LogDir: " + DebugfilePath);
            }

            DirectoryInfo d = new DirectoryInfo(UserDocPath);
            DirectoryInfo[] directory_Arr = d.GetDirectories();

            Console.WriteLine("[INFO] directory_Arr Dir Count : " + directory_Arr.Count());
            try
            {
                foreach (DirectoryInfo dir in directory_Arr)
                {
                    if (dir.Name != DebugLogDir && dir.Name != DebugLogDir_LastMonth)
                    {
                        dir.Delete(true);
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and writes it at the stream's current position. GetBytes never
        /// emits the byte-order mark, so the file gets no BOM even though the encoder is built with
        /// one enabled.
        /// </summary>
        static void AddText(FileStream fs, string value)
        {
            UTF8Encoding temp = new UTF8Encoding(true);
            byte[] info = temp.GetBytes(value);
            fs.Write(info, 0, info.Length);
        }

        /// <summary>
        /// Gives the process a new console window and points Console output at it. AllocConsole
        /// creates the console, and CreateFile on "CONOUT$" opens its output buffer. The handle is
        /// wrapped in a SafeFileHandle that owns it, and writes go through a FileStream using the
        /// MY_CODE_PAGE encoding.
        /// </summary>
        public static void CreateConsole()
        {
            AllocConsole();
            IntPtr stdHandle = CreateFile("CONOUT$", GENERIC_WRITE, FILE_SHARE_WRITE, 0, OPEN_EXISTING, 0, 0);
            SafeFileHandle safeFileHandle = new SafeFileHandle(stdHandle, true);
            FileStream fileStream = new FileStream(safeFileHandle, FileAccess.Write);
            Encoding encoding = System.Text.Encoding.GetEncoding(MY_CODE_PAGE);
            // AutoFlush makes each write appear in the window at once instead of waiting for a
            // buffer to fill.
            Console.SetOut(new DebugConsole(fileStream, encoding) { AutoFlush = true });

            Console.Write("[INFO] This will show up in the Console window.");
        }
    }
}
