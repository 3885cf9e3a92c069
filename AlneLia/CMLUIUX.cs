/*
 * Holds the UI text tables as static arrays: status-bar labels, main-window and settings-window
 * captions, status colors, and message-box contents. Callers index them with nested enum values
 * cast to int. Each string table has four rows, matching in count the four Message_languageIdx
 * members, and one column per member of its own enum; the first three rows are English, Simplified
 * Chinese and Traditional Chinese. mMsgBoxStr is a flat array of CMsgBoxContent whose positions
 * equal Message_ContentIdx values. Everything is built once by static initializers, and nothing is
 * computed afterwards.
 */
using System;
using System.Linq;



namespace AlneLia
{
    /// <summary>
    /// Instances carry nothing, because every member is static or a nested type. Code reaches the
    /// tables as CMLUIUX.arry_status and similar.
    /// </summary>
    public class CMLUIUX
    {
        /// <summary>
        /// 狀態欄:狀態名稱
        /// </summary>
        public enum StateIdx
        {
            /// <summary>
            /// StateIdx values are column indexes into arry_status, and the 13 members match its 13
            /// columns in order. For example, arry_status[2, (int)StateIdx.working] picks row 2,
            /// column 3, which is "已連線".
            /// </summary>
            launch,
            joining,
            connecting,
            working,
            ready,
            /// <summary>
            /// no_power_line and RSSI (columns 5 and 6) hold the same English text, "Using Battery"
            /// and "Out of Range", in all four rows.
            /// </summary>
            no_power_line,
            RSSI,
            link_err,
            error,
            updateSetting,
            busy,
            resume,
            /// <summary>
            /// idle is column 12, the last one, and shows "Unknown" in every row. A new member
            /// needs a new string in every row of arry_status, since a rectangular initializer with
            /// rows of unequal length does not compile. Without that new column, indexing the new
            /// value throws IndexOutOfRangeException.
            /// </summary>
            idle,
        }
        /// <summary>
        /// 狀態欄:字串資訊
        /// </summary>
        public static string[,] arry_status = new string[,]{
            {"Loading",             "Scan",                 "connecting",       "OK",           "ready",    "Using Battery",    "Out of Range",     "Link Changed",     "error",    "updateSetting",    "busy",         "resume",       "Unknown" },
            {"准备中",              "扫描中",               "连接中",           "已联机",       "准备",     "Using Battery",    "Out of Range",     "联机更新",          "错误",     "更新设定中",       "已有人联机",   "唤醒",         "Unknown" },
            {"啟動中",              "搜尋中",               "連接中",           "已連線",       "準備",     "Using Battery",    "Out of Range",     "連線更新",          "錯誤",     "更新設定中",       "忙碌",         "恢復中",       "Unknown" },
            {"Loading",             "Scan",                 "connecting",       "OK",           "ready",    "Using Battery",    "Out of Range",     "Link Changed",     "error",    "updateSetting",    "busy",         "resume",       "Unknown" }
        };
        /// <summary>
        /// 程序碟主視窗 :UI控制項index。
        /// </summary>
        public enum DkformUI
        {
            /// <summary>
            /// DkformUI values index the six columns of arry_DkformUI, one per member in the same
            /// order. For example, arry_DkformUI[1, (int)DkformUI.Start] gives "开始".
            /// </summary>
            ID,
            Status,
            signal,
            Start,
            Stop,
            /// <summary>
            /// AutoDisplay is column 5. Its caption reads "AutoDisplay" in the English rows and
            /// "自动联机" or "自動連線" in the Chinese rows.
            /// </summary>
            AutoDisplay,
        }
        /// <summary>
        /// 程序碟主視窗 :UI控制項字串
        /// </summary>
        public static string[,] arry_DkformUI = new string[,]{
            {"ID:" ,"Status:" ,"Signal:" ,"Start",    "Stop",     "AutoDisplay" },
            {"名称:" ,"状态:" ,"讯号:" ,"开始",    "停止",     "自动联机" },
            {"名稱:" ,"狀態:" ,"訊號:" ,"開始",    "停止",     "自動連線" },
            {"ID:" ,"Status:" ,"Signal:" ,"Start",    "Stop",     "AutoDisplay" }
        };

        /// <summary>
        /// 設置視窗 :UI控制項index。
        /// </summary>
        public enum SettingformUI
        {
            /// <summary>
            /// SettingformUI values index the 13 columns of arry_SettingformUI. Tittle is column 0,
            /// the window title text, "Setting" in the first row.
            /// </summary>
            Tittle,
            Channel,
            /// <summary>
            /// Device_ID, Current_ID and Edit_ID (columns 2–4) are the only columns where the
            /// fourth row differs from the first. There the fourth row says "Device SSID" where the
            /// first says "Device ID".
            /// </summary>
            Device_ID,
            Current_ID,
            Edit_ID,
            Apply,
            Close,
            Not_Connected,
            /// <summary>
            /// Optimize is a label ending in a colon. Performance, Balance and Image_Quality, in
            /// columns 9–11, are the three option captions that follow it.
            /// </summary>
            Optimize,
            Performance,
            Balance,
            Image_Quality,
            Hidden_Form,
        }
        /// <summary>
        /// Laid out like arry_status, as [row, (int)SettingformUI member]. For example, [2,
        /// (int)SettingformUI.Apply] reads column 5, "確定".
        /// </summary>
        public static string[,] arry_SettingformUI = new string[,]{
                        {"Setting"      ,"Channel:"     ,"Device ID"    ,"Current Device ID:" , "Edit Device ID:"     ,"Apply"    ,"Close"        ,"Not Connected"    ,"Optimize:"    ,"Performance"  ,"Balance"  ,"Image Quality",  "Hidden_Form"},
                        {"设置"         ,"频道:"       ,"装置名称"      ,"目前装置名称:"      ,"修改装置名称:"        ,"确定"     ,"关闭"         ,"未连接"           ,"性能选项:"    ,"低延迟"       ,"均衡"       , "高质量", "界面隐藏" },
                        {"設置"         , "頻道:"       ,"裝置名稱"     ,"目前裝置名稱:"      ,"修改裝置名稱:"        ,"確定"      ,"關閉"        ,"未連接"           ,"最佳化:"      ,"效能"         ,"平衡"       , "品質", "畫面隱藏"},
                       {"Setting"      , "Channel:"    ,"Device SSID"  ,"Current Device SSID:" , "Edit Device SSID:"  ,"Apply"     ,"Close"        ,"Not Connected"    ,"Optimize:"    ,"Performance"  ,"Balance"  ,"Image Quality",  "Hidden_Form"}
        };



        /// <summary>
        /// Holds one color per StateColorIdx member, in the same order, five entries in all.
        /// Casting any int outside 0–4 and indexing with it throws IndexOutOfRangeException.
        /// </summary>
        public static System.Drawing.Color[] array_status_color = new System.Drawing.Color[] {  System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.BurlyWood, System.Drawing.Color.Green,System.Drawing.Color.FromArgb(0x99,0,0) };
        /// <summary>
        /// The member values are positions in array_status_color. Reordering members without
        /// reordering the array changes which color each name returns.
        /// </summary>
        public enum StateColorIdx
        {
            /// <summary>
            /// Processing maps to black, Error to red, Warning to BurlyWood, Sucess to green and
            /// Syvomex to dark red (R 0x99, G 0, B 0).
            /// </summary>
            Processing,
            Error,
            Warning,
            Sucess,
            Syvomex,
        }
        /// <summary>
        /// StartUp 因為要直接用字串string做判斷所以文字內容都盡量相同
        /// </summary>
        public enum Message_languageIdx
        {
            /// <summary>
            /// English is 0, which selects the first row of every string table here and the first
            /// element of each message's Title and of each Context row.
            /// </summary>
            English,
            Simplified_Chinese,
            Traditional_Chinese,
            Japanese
        }


        /// <summary>
        /// The member values are positions in mMsgBoxStr: 36 members, 0–35, for 36 entries.
        /// Inserting a member shifts every later value, so the matching entry must go in at the
        /// same position; otherwise each later lookup shows its neighbour's text. The trailing
        /// number comments are kept by hand.
        /// </summary>
        public enum Message_ContentIdx
        {
            /// <summary>
            /// Entry 0 is a Warning. Its two English segments form one message over a line break:
            /// the 802.11n notice, then the instability warning.
            /// </summary>
            CheckLinkedAP_PhyType_80211n ,  //0
            /// <summary>
            /// Entries 1 and 3 have identical titles, bodies, empty second segments and Warning
            /// type; only their enum names differ.
            /// </summary>
            CheckLinkedAP_PhyType_speed300, //1
            /// <summary>
            /// Entry 2 is an Error, and its first segment asks the user to check the connection and
            /// retry.
            /// </summary>
            SetDockChannel_failed,          //2
            CheckLinkedP2PSpeed_speed300,   //3
            /// <summary>
            /// Entries 4 and 10 are Info messages titled "AutoReconnect!" and differ only in the
            /// reason given in the first segment.
            /// </summary>
            CheckLinkTimerFun_AutoRe,       //4
            CheckLinkTimerFun_NotAutoRe,    //5
            /// <summary>
            /// Entry 6 is an Error. Its Traditional Chinese second segment is empty, so that
            /// language shows only the first line.
            /// </summary>
            joining_checkNIC_NoAdapter,     //6
            /// <summary>
            /// In entry 7 the first segment ends with a space ("Someone is using ") and the second
            /// begins with a line break. The two read as pieces of one sentence rather than
            /// standalone lines.
            /// </summary>
            stop_dock_busy,                 //7
            /// <summary>
            /// Entry 8 is split the same way: "Make sure\n" and then a segment starting "\nsupport
            /// WiFi-Direct!".
            /// </summary>
            joining_p2p_associate_Fail,              //8
            /// <summary>
            /// In entry 9 the Traditional Chinese column puts both lines in the first segment and
            /// leaves the second empty.
            /// </summary>
            joining_p2p_associate_MAC,              //9
            joining_p2pcheckCh_UpdateCH_AutoRe,      //10
            joining_p2pcheckCh_UpdateCH_NoAutoRe,   //11
            /// <summary>
            /// Entry 12 is Info, and the 30 s wait appears in its second segment. The Simplified
            /// Chinese segment adds a hint to press start again.
            /// </summary>
            joining_p2pcheckCh_UpdateCH_Success,    //12
            /// <summary>
            /// Entry 13 splits one sentence across segments: "connect to" ends the first and "ONLY
            /// to have better performance!" starts the second.
            /// </summary>
            joining_p2pcheckCh_UpdateCH_APnotSupport,//13
            connecting_check_server_ClientCrash,    //14
            /// <summary>
            /// Entries 15, 17 and 23 share the "Virtual USB Hub fail!" title and the Error type.
            /// Entries 15 and 23 end their second segment with an error code; entry 17 leaves it
            /// empty.
            /// </summary>
            connecting_server_connected_VirtualHubfail,//15
            Suspend_Resume_DockStop_isPowerResume,  //16
            Suspend_Resume_DockStart_VirtualHubfail,//17
            /// <summary>
            /// Entries 18 and 28 have the same title, body and Error type.
            /// </summary>
            DockForm_Target_SSIDformat,             //18
            /// <summary>
            /// Entries 19 and 31 share their English text and Info type, but their Traditional
            /// Chinese titles differ.
            /// </summary>
            DockForm_Target_success,                //19

            /// <summary>
            /// Entries 20 and 21 are Errors, and each ends its English second segment with its own
            /// error code.
            /// </summary>
            Program_Main_FileNotExists,             //20
            Program_Main_checkServiceProcess,       //21
            Program_Main_SettingDirPathCheck,       //22
            Program_Main_VirtualHubfail,            //23
            Program_Main_DuplicateApp,              //24

            SetSSIDForm_SSIDformat,                 //25

            /// <summary>
            /// Entry 26 is a Warning that asks the user to reopen the settings.
            /// </summary>
            SettingForm_Load_isCheckSet,            //26
            /// <summary>
            /// Entry 27 is of type Question. Its two segments state that the settings were not
            /// applied and then ask whether to close anyway.
            /// </summary>
            SettingForm_CloseForm,                  //27
            SettingForm_SSIDformat,                 //28
            SettingForm_chgch_IsDockLinkActive,     //29
            /// <summary>
            /// Entry 30 is an Error with the same connection-check body as entry 29.
            /// </summary>
            Fail_to_change_SSID_to_device,          //30
            SettingForm_chgch_isDockNdReboot_N,     //31
            /// <summary>
            /// Entry 32 is Info. It tells the user to wait for the reboot, mentions the 30 s wait,
            /// and gives the start-again hint.
            /// </summary>
            SettingForm_chgch_isDockNdReboot_Y,     //32

            /// <summary>
            /// Entries 33–35 are the only ones with three segments, so their Context.GetLength(0)
            /// is 3 rather than 2. Entry 33 repeats entry 32's two segments, adds restart advice as
            /// the third, and is typed Error.
            /// </summary>
            ServerErr_RebootDock,                   //33
            /// <summary>
            /// Entry 34 is a Question. The English reads "Are you sure you want to close " followed
            /// by "?" in the next segment, and its third segment is empty in the first three
            /// languages.
            /// </summary>
            CloseApp_confirm,                       //34
            /// <summary>
            /// Entry 35 is an Error. Of its three segments, only the first holds text in the first
            /// three languages.
            /// </summary>
            Hibernate_Sleep_issues,                 //35


        }
        /// <summary>
        /// 內容依照 Message_ContentIdx 列，依照language 排為行
        /// </summary>
        public static CMsgBoxContent[] mMsgBoxStr = new CMsgBoxContent[] {
        new CMsgBoxContent(new string[]{
        "WiFi speed slow", "WiFi 速度低", "Wi-Fi連線不穩", "日文" },
        new string[,] {{"WiFi is working in 802.11n or lower.\n",
                        "WiFi工作在802.11n或更低。\n",
                        "Wi-Fi工作在802.11n以下。\n", "日文"},
                        {"This might cause the system to become unstable! ",
                        "可能会造成系统不稳定！",
                        "可能會造成系統不穩定!", "\n日文 " }}, MessageForm.MsgType.Warning), //0

        new CMsgBoxContent(new string[]{
        "WiFi speed slow", "WiFi 速度低", "Wi-Fi連線不穩", "日文" },
        new string[,] {{"The applicantion may have bad performance!",
                        "程序性能可能会降低！", "應用程式效能受到影響 。", "日文"},
                        {"", "", "", "\n日文 " }},  MessageForm.MsgType.Warning), //1

        new CMsgBoxContent(new string[]{
        "Setting channel is failed!!", "设定频道失败！", "設定頻道失敗", "日文" } ,
        new string[,] {{"Please check the connection and try again",
                        "请检查连接并重试！",
                        "請檢查您的連線並重試 。", "日文"},
                       {"", "", "", "\n日文 " } },  MessageForm.MsgType.Error), //2

        new CMsgBoxContent(new string[]{
        "WiFi speed slow", "WiFi 速度低", "Wi-Fi連線不穩", "日文" }  ,
        new string[,] {{"The applicantion may have bad performance!",
                        "程序性能可能会降低！",
                        "應用程式效能受到影響 。", "日文"},
                        {"", "", "", "\n日文 " } } , MessageForm.MsgType.Warning), //3

        new CMsgBoxContent(new string[]{
            "AutoReconnect!", "自动重连！", "重新連接", "日文" },
            new string[,] { { "WiFi connection changed,  Please Wait for Reconnect.",
                        "WiFi连接已更改，请等待重新连接。",
                        "Wi-Fi連線裝置改變，請等待重新連接。", "日文"},
                        {"", "", "", "\n日文 " } },MessageForm.MsgType.Info),      //4

        new CMsgBoxContent(new string[]{
        "WiFi connection changed", "WiFi连接已改变！", "Wi-Fi連接已改變", "日文" },
        new string[,] {{"Close the app and launch again.",
                        "关闭程序后，重新启动程序。",
                        "請關閉應用程式並稍後重新啟動應用程式。", "日文"},
                       {"", "", "", "\n日文 "} }, MessageForm.MsgType.Warning), //5

        new CMsgBoxContent(new string[]{
        "No WiFi adapter available", "没有可用的WIFi适配器", "找不到無線網卡", "日文" },
        new string[,] {{"Please check your WiFi adapter in\n",
                        "请检查WiFi适配器 \n",
                        "請檢查您使用的無線網卡 。\n", "日文"},
                        {"Device Manager / Network adapters!\n",
                        "设备管理/网络适配器\n",
                        "", "\n日文 " } }, MessageForm.MsgType.Error), //6

        new CMsgBoxContent(new string[]{
        "Device is in use", "设备使用中", "該設備正在使用中", "日文" },
        new string[,] { { "Someone is using ",
                        "有用户正在使用 ",
                        "有用戶正在使用裝置:", "日文"},
                        {"\nRetry when the other user stops",
                        "\n其它用户停止时重试",
                        "\n，請於其他用戶停止時重試。", "\n日文 " } },MessageForm.MsgType.Warning), //7

        new CMsgBoxContent(new string[]{
        "WiFi-Direct Connection Fail", "WiFi-Direct 连接失败！", "Wi-Fi Direct 連接失敗", "日文" },
        new string[,] {{ "Make sure\n",
                        "请确认\n",
                        "請確認\n", "日文"},
                        {"\nsupport WiFi-Direct!\nRetry again or disconnect from other device to use ",
                        "\n是否支持WiFi-Direct！\n重试或断开其它占用设备来使用 ",
                        "\n是否支援WiFi-Direct。\n重試或斷開其他設備來繼續使用", "\n日文 "}   },MessageForm.MsgType.Warning), //8

        new CMsgBoxContent(new string[]{
        "WiFi-Direct Connection Error", "WiFi-Direct 连接错误！", "Wi-Fi Direct 連接錯誤", "日文" },
        new string[,] { { "Check device ID fail\n",
                        "设备ID检测失败\n",
                        "查找ID失敗\n可能有其他裝置占用同一個MAC地址。\n", "日文"},
                        { "There may be other device use the same MAC address\n",
                        "其它设备可能占用同一MAC地址\n"    ,
                        "", "\n日文 " } }, MessageForm.MsgType.Warning), //9

        new CMsgBoxContent(new string[]{
            "AutoReconnect!", "自动重连！", "重新連接", "日文" },
            new string[,] { { "Auto update channel fail! , Please Wait for Reconnect.",
                        "自动更新频道失败，请重新连接。",
                        "自動調整頻道失敗，請等待重新連接。", "日文"},
                        {"", "", "", "\n日文 " } },MessageForm.MsgType.Info),      //10

        new CMsgBoxContent(new string[]{
        "Auto update channel fail!", "自动更新频道失败！", "自動調整頻道失敗", "日文" } ,
        new string[,] {{"Please relaunch the app again",
                        "请重新启动程序",
                        "請關閉應用程式並稍後重新啟動應用程式。", "日文"},
                       {"", "", "", "\n日文 " } }, MessageForm.MsgType.Warning), //11

        new CMsgBoxContent(new string[]{
            "Auto update channel setting!!", "自动更新频道设置！", "自動調整頻道", "日文" },
            new string[,] { { "Please wait reboot for update channel",
                              "频道更新需重启",
                              "自動調整頻道:", "日文"},
                            { "\nThis may take 30s" ,
                              "\n大约需要30s\n如未选择自动启动，再次点击开始" ,
                              "\n大約需要30s\n點擊後繼續...", "\n日文 "}}, MessageForm.MsgType.Info), //12

        new CMsgBoxContent(new string[]{
        "APRouter channel is NOT support", "APRouter 频道不支持！", "APRouter頻道不支援", "日文" },
        new string[,] {{ "Disconnect from APRouter and connect to",
                         "仅连接到",
                         "請切斷APRouter再連接到", "日文"},
                         { "ONLY to have better performance!",
                        "以获得更优性能！"    ,
                        "以獲得最佳效能 。" , "\n日文 " } }, MessageForm.MsgType.Warning), //13

        new CMsgBoxContent(new string[]{
            "App Error", "软件故障", "軟體故障", "日文" },
            new string[,] { { "Reboot the PC then try again\n",
                        "请重启电脑后再次打开程序\n",
                        "請重新啟動電腦，並重新執行程式", "日文"},                           
                        { "If this still happens,  reinstall the App" ,
                        "如仍有问题，请重新安装程序", "\n如果仍有問題請重新安裝應用程式 。" , "\n日文 "}}, MessageForm.MsgType.Error), //14

        new CMsgBoxContent(new string[]{
            "Virtual USB Hub fail!", "虚拟USB Hub故障！", "虛擬USB Hub故障", "日文" },
            new string[,] { { "Please restart the computer.\nIf this still occurs after reboot,  reinstall this App!",
                        "请重启电脑\n如仍有问题，请重新安装程序",
                        "請重新啟動電腦，並重新執行程式\n如果仍有問題請重新安裝應用程式。" , "日文"},
                          {"\n\n(Error code: 0x0003)",
                        "\n\n(Error code: 0x0003)",
                        "\n\n(Error code: 0x0003)", "\n日文 "}}, MessageForm.MsgType.Error), //15

        new CMsgBoxContent(new string[]{
            "Resume",  "恢复","恢復中" , "日文" },
            new string[,] { { "Wait for resume process!",
                        "程序恢复中，请等待",
                        "連線恢復中，請勿關閉應用程式 。", "日文"},
                            {"", "", "", "\n日文 "}}, MessageForm.MsgType.Info), //16

        new CMsgBoxContent(new string[]{
            "Virtual USB Hub fail!", "虚拟USB Hub故障！", "虛擬USB Hub故障", "日文" },
            new string[,] {  { "Please restart the computer.",
                        "请重启电脑。",
                        "請重新啟動電腦 。", "日文"},
                        { "", "", "", "\n日文 " } }, MessageForm.MsgType.Error),  //17

        new CMsgBoxContent(new string[]{
            "SSID format error", "SSID格式错误", "ID格式錯誤", "日文" },
            new string[,] { { "Please check the SSID and try again",
                        "请检查SSID，并重试",
                        "請檢查ID並重試 。", "日文"},
                        { "", "", "", "\n日文 " } }, MessageForm.MsgType.Error),//18

        new CMsgBoxContent(new string[]{
        "Applying settings successfully!!", "配置成功！", "修改設定完成", "日文" },
        new string[,] {{ "Click start again if AutoStart is NOT selected",
                        "如未选择自动启动，请点击开始",
                        "如未選擇自動連線，請點擊開始按鈕。", "日文"},
                       { "", "", "", "\n日文 "} }, MessageForm.MsgType.Info),//19

        new CMsgBoxContent(new string[]{
        "Incorrect installation", "程序安装不正确", "應用程式安裝失敗", "日文" },
        new string[,] { { "Please uninstall the App,  restart the computer and \n",
                        "请卸载程序，并重启电脑。\n",
                        "請解除安裝應用程式並重新啟動電腦。\n重新啟動請再次安裝應用程式。", "日文"},
                        {"install this App again\n\n(Error code: 0x0001)",
                        "重启后请再次安装程序\n\n(Error code: 0x0001)"  ,
                        "\n\n(Error code: 0x0001)", "\n日文 "}}, MessageForm.MsgType.Error),//20

        new CMsgBoxContent(new string[]{
        "An Unexpected error has occurred!!", "发生意外错误！", "發生不預期的錯誤", "日文" },
        new string[,] { { "Please restart the computer.\n",
                        "请重启电脑\n",
                        "請重新啟動電腦，並重新執行程式\n如果仍有問題請重新安裝應用程式。", "日文"},
                        {"If this still occurs after reboot,  reinstall this App!\n\n(Error code: 0x0002)",
                        "如仍有问题，请重新安装程序\n\n(Error code: 0x0002)",
                        "\n\n(Error code: 0x0002)", "\n日文 "}}, MessageForm.MsgType.Error),//21

        new CMsgBoxContent(new string[]{
        "An Unexpected error has occurred!!", "发生意外错误！", "發生不預期的錯誤", "日文" },
        new string[,] { { "Please check setting file at the docoumnet",
                        "请在'文档'中检查'设置'文件",
                        "請至'文件'檢查檔案'Setting.ini'", "日文"},
                        { "", "", "", "\n日文 "} }, MessageForm.MsgType.Error),//22

        new CMsgBoxContent(new string[]{
        "Virtual USB Hub fail!", "虚拟USB Hub故障！", "虛擬USB Hub故障", "日文" },
        new string[,] { { "Please restart the computer.\n",
                        "请重启电脑\n如仍有问题，请重新安装程序",
                        "請重新啟動電腦，並重新執行程式\n如果仍有問題請重新安裝應用程式。", "日文"},
                        {"If this still occurs after reboot,  reinstall this App!\n\n(Error code: 0x0003)",
                        "\n\n(Error code: 0x0003)"  ,
                        "\n\n(Error code: 0x0003)", "\n日文 "}}, MessageForm.MsgType.Error),//23

        new CMsgBoxContent(new string[]{
            "Duplicate App opened", "程序重复打开", "應用程式已開啟", "日文" },
            new string[,] { {"Other similar application is opened",
                        "其它相似程序已打开",
                        "請檢查是否有其他相似應用程式開啟中 。", "日文"},
                            {"", "", "", "\n日文 "}}, MessageForm.MsgType.Error), //24

        new CMsgBoxContent(new string[]{
            "25", "25", "繁體中文", "日文" },
            new string[,] { { "25",
                        "25",
                        "繁體中文", "日文"},
                            { "", "", "繁體中文", "\n日文 " } }, MessageForm.MsgType.Error), //25

        new CMsgBoxContent(new string[]{
            "Reading Channel settings is failed", "读取Channel参数错误", "讀取頻道失敗", "日文" },
            new string[,] { {"Please try to open setting again",
                        "请重新打开设置",
                        "請稍後再試 。", "日文"},
                            {"", "", "", "\n日文 "}}, MessageForm.MsgType.Warning), //26

        new CMsgBoxContent(new string[]{
            "Closing setting form?", "关闭设置？", "取消此次設定", "日文" } ,
            new string[,] { { "Your settings have not applied yet!!\n",
                        "设置没有被应用!\n",
                        "您變更設定值，並試著沒有儲存就關閉。", "日文"},
                        { "Do you want to close this setting form without applying?",
                        "需要继续关闭设置吗？" ,
                        "\n確定離開?", "\n日文 "}}, MessageForm.MsgType.Question), //27

        new CMsgBoxContent(new string[]{
            "SSID format error", "SSID格式错误", "ID格式錯誤", "日文" } ,
            new string[,] { { "Please check the SSID and try again",
                        "请检查SSID，并重试",
                        "請檢查ID並重試 。", "日文"},
                            { "", "", "", "\n日文 " } }, MessageForm.MsgType.Error), //28

        new CMsgBoxContent(new string[]{
            "Failed to apply settings to device", "设备配置失败", "修改設定失敗", "日文" },
            new string[,] {{ "Please check the connection and try again",
                        "请检查设备连接，并重试",
                        "請檢查您的連線並重試 。", "日文"},
                            {"", "", "", "\n日文 "} }, MessageForm.MsgType.Error), //29

        new CMsgBoxContent(new string[]{
            "Fail to change SSID to device", "设备SSID修改失败", "修改設定失敗", "日文" },
            new string[,] { { "Please check the connection and try again",
                        "请检查设备连接，并重试",
                        "請檢查您的連線並重試 。", "日文"},
                            {"", "", "", "\n日文 "}}, MessageForm.MsgType.Error), //30

        new CMsgBoxContent(new string[]{
        "Applying settings successfully!!", "配置成功！", "修改設定成功", "日文" },
        new string[,] {{ "Click start again if AutoStart is NOT selected",
                        "如未选择自动启动，请点击开始",
                        "如未選擇自動連線，請點擊開始按鈕。", "日文"},
                        { "", "", "", "\n日文 "} }, MessageForm.MsgType.Info), //31

        new CMsgBoxContent(new string[]{
        "Applying settings successfully!!", "配置成功！", "修改設定成功", "日文" },
        new string[,] {{ "Please wait for reboot\n",
                       "请等待设备重启\n",
                       "請等待裝置重新啟動\n大約需要30s\n", "日文"},
                       { "This may take 30s\nClick start again if AutoStart is NOT selected",
                        "大约需要30s\n如未选择自动启动，再次点击开始",
                        "如未選擇自動連線，請點擊開始按鈕。", "\n日文 "} }, MessageForm.MsgType.Info), //32

        new CMsgBoxContent(new string[]{
        "An Unexpected error has occurred!!", "发生意外错误！", "發生不預期的錯誤", "日文" },
        new string[,] {{ "Please wait for reboot\n",
                       "请等待设备重启\n",
                       "請等待裝置重新啟動\n大約需要30s\n", "日文"},
                       { "This may take 30s\nClick start again if AutoStart is NOT selected",
                        "大约需要30s\n如未选择自动启动，再次点击开始",
                        "如未選擇自動連線，請點擊開始按鈕。", "\n日文 "} ,
                        {"Please restart the computer if this still happens",
                        "如仍有问题请重启电脑",
                        "如果仍有問題請重新啟動電腦"
                        ,"日文"}}    
            , MessageForm.MsgType.Error), //33

        new CMsgBoxContent(new string[]{
        "Closing ", "关闭提示", "確認關閉?", "日文" },
        new string[,] {  {"Are you sure you want to close ",
                      "您确认关闭",
                      "確認關閉", "日文"},
                      { "?", "吗?", "?", "日文 "} ,
                      {"", "", "", "日文"} }, MessageForm.MsgType.Question),//34

        new CMsgBoxContent(new string[]{
        "Hibernate/Sleep issues  ", "休眠问题", "休眠問題", "日文" },
        new string[,] { {"Please restart the computer after Hibernate/Sleep which might cause the system to become unstable",
                      "因为休眠导致系统不稳定，请重启电脑后再次打开程序",
                      "因為休眠可能導致系統不穩定，請重新啟動電腦，並重新執行程式", "日文"},
                      {"", "", "", "日文 "} ,
                      {"", "", "", "日文"} }, MessageForm.MsgType.Error)//35




        };




    }
    /// <summary>
    /// Holds one message: a title per language, a grid of text segments, and a MessageForm.MsgType.
    /// The constructors store the array references they receive without copying them, so changing
    /// an element through an instance changes the shared static table.
    /// </summary>
    public class CMsgBoxContent
    {
        public string[] Title;
        /// <summary>
        /// Indexed as [segment, language]; the first dimension has 2 or 3 rows in mMsgBoxStr. For
        /// example, in entry 33, Context[2, 0] is "Please restart the computer if this still
        /// happens".
        /// </summary>
        public string[,] Context;
        public MessageForm.MsgType CMsgBoxType;
        /// <summary>
        /// Leaves CMsgBoxType at default(MessageForm.MsgType), the enum's zero value. Every entry
        /// in mMsgBoxStr uses the three-argument constructor instead.
        /// </summary>
        public CMsgBoxContent(string[] In_Title, string[,] In_Context)
        {
            Title = In_Title;
            Context = In_Context;
        }
        public CMsgBoxContent(string[] In_Title, string[,] In_Context, MessageForm.MsgType In_CMsgBoxType)
        {
            Title = In_Title;
            Context = In_Context;
            CMsgBoxType = In_CMsgBoxType;
        }
    }

    


}
