/*
 * Modal dialog that shows the dock's current SSID, Wi-Fi channel and stream quality, and sends the
 * user's changes back to the dock. The static Show() builds a fresh instance, seeds the check
 * boxes and quality radio buttons, and blocks in ShowDialog. The Load handler then validates the
 * dock's channel list, reads the current frequency, and fills the channel box through
 * UpdateSettingFormUI and UpdateDropDownList_Ch. Apply compares the edits against baselines
 * captured earlier (OldDockSSID, OldChIdx, OldDockQuality) and decides whether to send settings,
 * stop the dock, reboot it, or only refresh it. State is shared through statics: dkForm is the
 * main window, Settingform is the open instance, and result and isOpenForm are read by Show() and
 * CloseForm().
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlneLia;
using System.Diagnostics;
using MLDockCtrl;
using System.Runtime.InteropServices.ComTypes;
using MLMsg;
using System.Resources;
using WelraRix;
using System.Net.NetworkInformation;
using System.Timers;
using MsgIdx = AlneLia.CMLUIUX.Message_ContentIdx;

namespace WiFiDock
{       
    /// <summary>
    /// Modal settings dialog opened through the static Show(). Each call builds a new instance kept
    /// in Settingform. The static result is what Show() hands back.
    /// </summary>
    public class SettingForm : Form
    {
        /// <summary>
        /// Closed and disposed by SettingForm_FormClosing when it is not null.
        /// </summary>
        public System.Timers.Timer ReadingTimer;
        /// <summary>
        /// True only when the dock link was active at load and GetCurFreq returned non-blank text.
        /// It decides which branch UpdateDropDownList_Ch takes and whether the channel, SSID and
        /// quality controls are enabled.
        /// </summary>
        private bool isGetChannel = false;
        /// <summary>
        /// Set from Program.DkForm in the constructor. Show() reads dkForm.LF_Hidden only after new
        /// SettingForm() has run, so that order must stay.
        /// </summary>
        static DockForm dkForm = null;

        /// <summary>
        /// Raw frequency text from the dock. UpdateSettingFormUI maps it to a channel key by
        /// searching the values of WiFiChannelSet.
        /// </summary>
        string GetChValue = "";
        /// <summary>
        /// Channel key derived from GetChValue, or the literal "Channel not found" when no table
        /// value matches it.
        /// </summary>
        string dockOldCh = "";
        /// <summary>
        /// Stays -1 unless UpdateDropDownList_Ch finds the dock's channel in the allowed list.
        /// </summary>
        int OldChIdx = -1;
        /// <summary>
        /// Set by Apply when the typed SSID differs from OldDockSSID. Once set, it never returns to
        /// false for the life of this instance.
        /// </summary>
        bool isSetDockSSID = false;
        /// <summary>
        /// Set only by Change_btn_Click after the password dialog returns OK.
        /// </summary>
        bool isSetDockPWD = false;
        /// <summary>
        /// Full SSID, including any prefix, as read from the dock in the constructor. Apply
        /// compares its rebuilt SSID with this value to decide whether the SSID changed.
        /// </summary>
        string OldDockSSID = "";
        /// <summary>
        /// SSID that Apply sends or keeps. The later reset and refresh steps compare it with
        /// OldDockSSID.
        /// </summary>
        string getSetSSID_str;

        // for Quality
        DockQuality dockQuality = new DockQuality();
        /// <summary>
        /// Set by Apply when the chosen preset value differs from OldDockQuality. It triggers the
        /// quality update block and the stop/refresh path.
        /// </summary>
        bool isSetDockQuality = false;
        /// <summary>
        /// Quality value read in Show() before the dialog opens. It is the default Apply uses when
        /// no radio button is checked.
        /// </summary>
        int OldDockQuality = 0;

        /// <summary>
        /// True only between the start of ShowDialog and its return in Show().
        /// </summary>
        private static bool isOpenForm = false;

        // return value
        private static DialogResult result = DialogResult.Cancel;

        /// <summary>
        /// Instance created by the latest Show() call. Apply reads its radio buttons and
        /// dockQuality through this reference, which is the same object as this when the form was
        /// opened by Show().
        /// </summary>
        static SettingForm Settingform = null;

        /// <summary>
        /// InitializeComponent must run before SetupUI and the handler wiring, because both touch
        /// controls it creates. The CheckedChanged handlers are attached here, before Show()
        /// assigns the check box values.
        /// </summary>
        public SettingForm()
        {
            InitializeComponent();
            SetupUI();
            //default
            Hidden_checkBox.CheckedChanged += Hidden_checkBox_CheckedChanged;
            AutoStart_checkBox.CheckedChanged += AutoStart_checkBox_CheckedChanged;
            this.FormClosing += SettingForm_FormClosing;

            // Assigned on every construction, so any static method that uses dkForm sees the main
            // window only after the first instance has been built.
            dkForm = Program.DkForm;
            // Read once per dialog. Every "changed SSID" test in Apply is measured against this
            // snapshot rather than a fresh read.
            OldDockSSID = dkForm.mWiFiDock.GetDockSSID();
            // The prefix is hidden for display and put back on Apply. Replace removes every
            // occurrence, e.g. "DIRECT-Dock1" shows as "Dock1".
            lb_curSSID.Text = OldDockSSID.Replace("DIRECT-", "");
            tbox_mdSSID.Text = OldDockSSID.Replace("DIRECT-", "");
        }

        //multple language UI
        private void SetupUI()
        {
            // Each string comes from a table indexed by language row and UI-item column.
            // MessageForm.MsgBoxLanguage must therefore be a valid row before the form is built.
            this.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Tittle];
            lb_selectChtxt.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Channel];
            groupBox2.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Device_ID];
            lb_curssidtxt.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Current_ID];
            lb_MDssidTxt.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Edit_ID];
            btn_apply.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Apply];
            Check_Btn.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Close];
            // for Quality
            lb_cboxDefaultCH.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Not_Connected];
            label_Qua.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Optimize];
            radioBtn_QuaMin.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Performance];
            radioBtn_QuaMid.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Balance];
            radioBtn_QuaMax.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Image_Quality];
            Hidden_checkBox.Text = CMLUIUX.arry_SettingformUI[MessageForm.MsgBoxLanguage, (int)CMLUIUX.SettingformUI.Hidden_Form];
        }

        /// <summary>
        /// Runs for every close path, including Close(), CloseForm() and the title-bar close
        /// button.
        /// </summary>
        private void SettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ReadingTimer != null)
            {
                ReadingTimer.Close();
                ReadingTimer.Dispose();
            }
            Console.WriteLine("Closing SettingForm...");
        }

        /// <summary>
        /// Raised inside ShowDialog, after Show() has already set the check boxes, the quality
        /// controls and the password box.
        /// </summary>
        private void SettingForm_Load(object sender, EventArgs e)
        {
            Console.WriteLine("Setting Form is loading...");

            // If the dock's channel list fails validation, the form is left unpopulated.
            // UpdateSettingFormUI is never called, so the channel box stays empty and Apply is
            // turned off, as it is whenever no channel could be read.
            if (!CheckreadingChSet(dkForm.m_arrayChannelSetting))
            {
                btn_apply.Enabled = false;
                dkForm.BlockUI(true);
                MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_Load_isCheckSet].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_Load_isCheckSet].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_Load_isCheckSet].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_Load_isCheckSet].CMsgBoxType);
                dkForm.BlockUI(false);
                return;
            }

            // The frequency is queried only over an active link. Otherwise isGetChannel stays
            // false and the form shows the placeholder entry.
            if (dkForm.mWiFiDock.IsDockLinkActive())
            {
                // GetCurFreq returns a frequency string. UpdateSettingFormUI maps it back to a
                // channel key through WiFiChannelSet.
                GetChValue = MLDockCtrl.CDockInfo.GetCurFreq(dkForm.mWiFiDock.DockIP);
                if (!string.IsNullOrWhiteSpace(GetChValue))
                {
                    Console.WriteLine("Read set phy freq : " + GetChValue);
                    isGetChannel = true;
                }
                else
                {
                    Console.WriteLine("Fail to get channel");
                }
            }
            else
            {
                isGetChannel = false;
            }

            Console.WriteLine("Can not read the Channel yet!!");
            // Called on both link branches. The outcome depends on isGetChannel and on whether the
            // reported channel appears in the allowed list.
            UpdateSettingFormUI();
        }

        private void UpdateSettingFormUI()
        {
            // Example: if the table maps "6" to the text that GetCurFreq returned, dockOldCh
            // becomes "6". Text with no matching value yields "Channel not found".
            if (isGetChannel)
            {
                // Reverse lookup by value. If several channels share a value, the first match
                // wins. The "Channel not found" text is compared literally in
                // UpdateDropDownList_Ch, so both strings must stay identical.
                dockOldCh = CWelraRixInfo.WiFiChannelSet.ContainsValue(GetChValue) ?
                    CWelraRixInfo.WiFiChannelSet.First(x => x.Value.Equals(GetChValue)).Key : "Channel not found";

                Console.WriteLine("UpdateSettingFormUI: Current channel : " + dockOldCh);
                btn_Mddockssid.Enabled = true;
            }
            else
            {
                btn_Mddockssid.Enabled = false;
            }

            UpdateDropDownList_Ch();
            btn_apply.Enabled = true;
        }

        /// <summary>
        /// Fills the combo box in one of three ways. A normal list is loaded with the dock's
        /// channel selected. A channel outside the list produces a single "Wrong Region" entry.
        /// Anything else produces the single localized placeholder. Every path sets SelectedIndex,
        /// so Apply can read SelectedItem.
        /// </summary>
        private void UpdateDropDownList_Ch()
        {
            // Single placeholder entry using the localized text of lb_cboxDefaultCH. It is used
            // whenever no valid channel could be read.
            string[] tchlist = { lb_cboxDefaultCH.Text };
            int get_idx;

            // Three outcomes are possible: a known channel that is in the allowed list, a known
            // channel that is not in the list, or no usable channel at all.
            if (isGetChannel && dockOldCh != "Channel not found")
            {
                get_idx = GetDropDownList_Ch_Idx_by_ch(dockOldCh);
                // The dock reports a channel that is not in the allowed list, e.g. "13- Wrong
                // Region". The box shows only that entry and editing is disabled.
                if (get_idx == -1)
                {
                    tchlist[0] = dockOldCh + "- Wrong Region";
                    // AddRange appends to the existing items. The box starts empty because this
                    // method runs once per instance, from the Load handler.
                    cbox_wifiChannel.Items.AddRange(tchlist);
                    cbox_wifiChannel.Enabled = false;
                    tbox_mdSSID.Enabled = false;
                    btn_apply.Enabled = false;
                    cbox_wifiChannel.SelectedIndex = 0;
                    panel_Qua.Enabled = false;
                }
                else
                {
                    // The dock's own list is loaded so that item positions match the index
                    // returned by GetDropDownList_Ch_Idx_by_ch.
                    tchlist = dkForm.m_arrayChannelSetting;
                    cbox_wifiChannel.Items.AddRange(tchlist);
                    cbox_wifiChannel.Enabled = true;
                    tbox_mdSSID.Enabled = true;
                    btn_apply.Enabled = true;
                    cbox_wifiChannel.SelectedIndex = get_idx;
                    // Baseline for Apply. A channel change is detected only when the selected
                    // index differs from this. It stays -1 whenever the box is disabled.
                    OldChIdx = get_idx;
                    panel_Qua.Enabled = true;
                }
            }
            else
            {
                // Placeholder path: the link was down, the frequency was blank, or the frequency
                // mapped to no channel. All editing controls are turned off.
                cbox_wifiChannel.Items.AddRange(tchlist);
                cbox_wifiChannel.SelectedIndex = 0;
                cbox_wifiChannel.Enabled = false;
                tbox_mdSSID.Enabled = false;
                btn_apply.Enabled = false;
                panel_Qua.Enabled = false;
            }
           
        }

        /// <summary>
        /// Returns the position of dockOldCh in dkForm.m_arrayChannelSetting, or -1 if absent.
        /// </summary>
        private int GetDropDownList_Ch_Idx_by_ch(string In_channel)
        {
            // Linear scan with exact string comparison. The first matching position is returned,
            // so with duplicate entries the earliest one wins.
            for (int i = 0; i < dkForm.m_arrayChannelSetting.Length; i++)
            {
                if (dkForm.m_arrayChannelSetting[i] == dockOldCh)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Validates the channel list held by the main window before any control is populated. For
        /// example, {"1","6","11"} passes if every entry is a key of WiFiChannelSet, while
        /// {"1","x"} fails at "x".
        /// </summary>
        private bool CheckreadingChSet(string[] getChSet)
        {
            int getch_num;

            // Rejects an empty list or one longer than the known channel table.
            if (getChSet.Length == 0 || getChSet.Length > CWelraRixInfo.WiFiChannelSet.Count)
            {
                return false;
            }
            // Each entry is checked both for an integer format and for presence in the table, so a
            // numeric string that is not a known key still fails.
            foreach (string item in getChSet)
            {
                // Each entry must be numeric and a key of WiFiChannelSet. One bad entry rejects
                // the whole list.
                if (string.IsNullOrEmpty(item) || !int.TryParse(item, out getch_num) || !CWelraRixInfo.WiFiChannelSet.ContainsKey(item))
                {
                    Console.WriteLine("Reading channel wrong format detected!!");
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Can be called from any thread. Invoke re-enters this method on the label's UI thread and
        /// blocks the caller until it has run.
        /// </summary>
        public static void LabelShow(Label lb, string text, Color text_color)
        {
            // When the call comes from another thread, Invoke reruns this same method on the
            // label's owning thread with the same arguments. The second pass finds InvokeRequired
            // false and sets the properties.
            if (lb.InvokeRequired)
            {
                lb.Invoke(new LabelShowHander(LabelShow), lb, text, text_color);
                return;
            }
            lb.Text = text;
            lb.ForeColor = text_color;
        }

        /// <summary>
        /// Same UI-thread marshalling as LabelShow, for a button's Enabled state.
        /// </summary>
        public static void ButtonStatus(Button btn, bool status)
        {
            if (btn.InvokeRequired)
            {
                btn.Invoke(new ButtonStatusHander(ButtonStatus), btn, status);
                return;
            }
            btn.Enabled = status;
        }

        //delegate
        private delegate void LabelShowHander(Label lb, string text, Color text_color);
        
        /// <summary>
        /// Delegate types that match the two helper signatures, required to pass the methods to
        /// Control.Invoke.
        /// </summary>
        private delegate void ButtonStatusHander(Button btn, bool status);

        #region ////////////////// [btn と form の動作用のfunction] //////////////////
        /// <summary>
        /// Writes the setting to the ini file as soon as the box changes. Show() assigns Checked
        /// from the ini file, so a stored true value is written back once when the dialog opens.
        /// </summary>
        private void AutoStart_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (AutoStart_checkBox.Checked)
            {
                // Stored as "1"/"0" under Switch/AutoStart.
                SetupIni.SetIniStr("Switch", "AutoStart", "1");
            }
            else
            {
                SetupIni.SetIniStr("Switch", "AutoStart", "0");
            }
            Console.WriteLine("Change AutoStart");
        }
        /// <summary>
        /// Changes both the saved setting and the live main window at once. Nothing is written on
        /// Apply for this option.
        /// </summary>
        private void Hidden_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Hidden_checkBox.Checked)
            {
                SetupIni.SetIniStr("FormSetting", "DockForm_Hide", "1");
            }
            else
            {
                SetupIni.SetIniStr("FormSetting", "DockForm_Hide", "0");

            }
            // Hidden Form setting
            dkForm.Visible = !Hidden_checkBox.Checked;
            // Applied at once as well as saved, so the main window hides or shows without a
            // restart.
            dkForm.LF_Hidden = Hidden_checkBox.Checked;
            // Logged after LF_Hidden is assigned, so it reflects the new state.
            Console.WriteLine("Change Hidden : " + dkForm.LF_Hidden.ToString());
        }
        #endregion ////////////////// [C# easy version API] //////////////////

        // Open the form
        public static DialogResult Show()
        {
            // TopMost and both check boxes are set before ShowDialog. Their CheckedChanged
            // handlers run now, not after the user acts.
            result = DialogResult.Cancel;
            // The constructor sets dkForm, so the next line can safely read dkForm.LF_Hidden even
            // on the first call.
            Settingform = new SettingForm();
            Settingform.TopMost = true;
            // CheckedChanged fires only when the value differs from the initial unchecked state.
            // When LF_Hidden is true, the hidden handler runs here, rewrites the ini value and
            // hides the main window again.
            Settingform.Hidden_checkBox.Checked = dkForm.LF_Hidden;
            Settingform.AutoStart_checkBox.Checked = SetupIni.GetIniBool("Switch", "AutoStart");

            // start to get info
            Settingform.tbox_setPwd.Text = dkForm.mWiFiDock.DockIP;


            // for Quality
            Settingform.dockQuality.getQualitySettings();
            // Quality controls appear only when the dock reports quality settings.
            if (Settingform.dockQuality.isQualitySetting)
            {
                Settingform.panel_Qua.Visible = true;
                Settingform.label_Qua.Visible = true;
            }
            else
            {
                Settingform.panel_Qua.Visible = false;
                Settingform.label_Qua.Visible = false;
            }
            // The current value and the three preset values must be loaded before they are
            // compared with each other below.
            Settingform.dockQuality.getSMI_QualityCur();
            Settingform.dockQuality.getQualityMMM();

            // If the current quality matches none of the three presets, no radio button is
            // checked.
            if (Settingform.dockQuality.SMI_QualityCur == Settingform.dockQuality.SMI_QualityMin)
                Settingform.radioBtn_QuaMin.Checked = true;
            else if (Settingform.dockQuality.SMI_QualityCur == Settingform.dockQuality.SMI_QualityMid)
                Settingform.radioBtn_QuaMid.Checked = true;
            else if (Settingform.dockQuality.SMI_QualityCur == Settingform.dockQuality.SMI_QualityMax)
                Settingform.radioBtn_QuaMax.Checked = true;

            // Baseline for Apply. A different selected value marks the quality as changed.
            Settingform.OldDockQuality = Settingform.dockQuality.SMI_QualityCur;

            dkForm.mWiFiDock.GetDockSSID();

            // Lets CloseForm act only while ShowDialog is running. ShowDialog blocks until the
            // form closes.
            isOpenForm = true;
            // Blocks until the form closes. The Load handler, Apply and Close all run inside this
            // call.
            Settingform.ShowDialog();
            isOpenForm = false;
            // The static reference still points at the disposed form after this line, but
            // isOpenForm is already false, so CloseForm does not touch it.
            Settingform.Dispose();

            // Only Check_Btn_Click sets Yes. Closing through Apply, CloseForm or the title bar
            // returns Cancel unless Check_Btn was clicked earlier.
            return result;
        }

        /// <summary>
        /// Lets other code dismiss the dialog. Close raises FormClosing and makes ShowDialog return
        /// inside Show().
        /// </summary>
        public static void CloseForm()
        {
            if (Settingform != null && isOpenForm)
            {
                Settingform.Close();
                Console.WriteLine("Closing the setting form...");
            }
            else
            {
                Console.WriteLine("No need to close setting form...");
            }
        }

        /// <summary>
        /// result is set before the confirmation prompt. It stays Yes even if the user cancels here
        /// and the form is later closed another way.
        /// </summary>
        private void Check_Btn_Click(object sender, EventArgs e)
        {
            result = DialogResult.Yes;

            // The pending SSID or password change needs confirmation. Cancel keeps the form open.
            if (isSetDockPWD || isSetDockSSID)
            {
                // The pattern BlockUI(true), MessageForm.Show, BlockUI(false) is repeated around
                // every message in this form. It keeps the main window inert while the message box
                // is up.
                dkForm.BlockUI(true);
                DialogResult mresult = MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_CloseForm].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_CloseForm].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_CloseForm].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_CloseForm].CMsgBoxType, true);
                dkForm.BlockUI(false);

                if (mresult == DialogResult.Cancel)
                {
                    Console.WriteLine("Close denied");
                    return;
                }
                else
                {
                    Console.WriteLine("Close this form");
                }
            }
            this.Close();
        }

        #region // for password //
        /// <summary>
        /// Opens the password dialog modally and reads both its DialogResult and its SettingPwds
        /// before the using block disposes it.
        /// </summary>
        private void Change_btn_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Change password on dock side");

            bool isFormOk = false;
            string PwdStr = "";
            using (SetPwdForm Setpwdform = new SetPwdForm())
            {
                Setpwdform.ShowDialog();
                isFormOk = Setpwdform.DialogResult == DialogResult.OK;
                PwdStr = Setpwdform.SettingPwds;
            }

            if (isFormOk)
            {
                // Marks a pending password change, which sends Apply down the reboot path. The
                // button and box are locked so the entry cannot be changed again in this session.
                isSetDockPWD = true;
                tbox_setPwd.Enabled = false;
                tbox_setPwd.Text = PwdStr;
                btn_Mddockpwd.Enabled = false;
            }
            else
            {
                Console.WriteLine("Cancel to setting dock passwords");
                return;
            }
        }
        #endregion

        #region // channey and SSID //
        /// <summary>
        /// Apply handler. It works out which of SSID, password, channel and quality changed,
        /// validates and sends the changes, then either reboots the dock or stops and refreshes it,
        /// and finally closes the form. An early return leaves the form open.
        /// </summary>
        private void btn_chgCh_Click(object sender, EventArgs e)
        {
        
            Console.WriteLine("[INFO] SettingForm Apply Click");

            // The prefix is added by the code, so any case-insensitive "DIRECT-" in the input is
            // refused, e.g. "direct-abc".
            if (this.tbox_mdSSID.Text.Trim().ToUpper().Contains("DIRECT-"))
            {
                dkForm.BlockUI(true);
                MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].CMsgBoxType);
                dkForm.BlockUI(false);
                Console.WriteLine("tbox_mdSSID.Text.Trim().Contains('DIRECT-')");
                return;
            }

            // Disabled here so a second click cannot start another apply. A failed SSID or link
            // check below turns it on again, so the user can correct the entry and retry.
            btn_apply.Enabled = false;

            Console.WriteLine("Apply settings...");
            bool isNeedToReboot = false;
            // Never null here, because every population path in UpdateDropDownList_Ch sets
            // SelectedIndex to a valid item.
            string getChgCh = cbox_wifiChannel.SelectedItem.ToString();
            // Counts as a channel change only when a real channel list was loaded, since the box
            // is enabled only then.
            bool isSetChannel = cbox_wifiChannel.Enabled && OldChIdx != cbox_wifiChannel.SelectedIndex;

            Console.WriteLine("isSetChannel: " + isSetChannel.ToString() + " ch: " + getChgCh);

            string GetDockIPAddr = dkForm.mWiFiDock.DockIP;
            string getChgPwd = tbox_setPwd.Text.Trim();

            string getChgSSID = tbox_mdSSID.Text.Trim();

            // for Quality
            // With no radio button checked (no quality settings on offer, or a current value that
            // matches no preset), the current value is kept, which is no change.
            int getChgQuality = OldDockQuality;
            // Example: with Min=1, Mid=2, Max=3 and the Mid button checked, getChgQuality becomes
            // 2. If OldDockQuality was 3, isSetDockQuality is set below.
            if (Settingform.radioBtn_QuaMin.Checked)
                getChgQuality = Settingform.dockQuality.SMI_QualityMin;
            else if (Settingform.radioBtn_QuaMid.Checked)
                getChgQuality = Settingform.dockQuality.SMI_QualityMid;
            else if (Settingform.radioBtn_QuaMax.Checked)
                getChgQuality = Settingform.dockQuality.SMI_QualityMax;

            // The check above already refused text containing the prefix, so this branch always
            // runs. For example, "Dock1" becomes "DIRECT-Dock1".
            if (!getChgSSID.StartsWith("DIRECT-"))
            {
                getChgSSID = "DIRECT-" + this.tbox_mdSSID.Text.Trim();
            }
            else
            {
                Console.WriteLine("getChgSSID.StartsWith(");
            }

            // Holds the dock's current SSID unless the user changed it. The reset block below
            // compares it with OldDockSSID.
            getSetSSID_str = dkForm.mWiFiDock.GetDockSSID();
            // Example: OldDockSSID "DIRECT-Dock1" and input "Dock2" give "DIRECT-Dock2", which
            // differs, so the SSID is marked for sending.
            if (getChgSSID != OldDockSSID)
            {
                isSetDockSSID = true;
                getSetSSID_str = getChgSSID;
                btn_Mddockssid.Enabled = false;
            }

            if (getChgQuality != OldDockQuality)
            {
                isSetDockQuality = true;
            }

            // Any SSID, password or channel change needs a dock reboot. The order matters: SSID is
            // validated, the link checked, SSID sent, then channel. A channel failure returns
            // after the SSID was already sent.
            if ((isSetDockPWD || isSetDockSSID) | isSetChannel)
            {
                // detemin need to reboot and set DockSSID
                isNeedToReboot = true;

                //Check Target
                if (!ValidationFunc.ValidateSSID(getChgSSID,ValidationFunc.max_SSID_length))
                {
                    dkForm.BlockUI(true);
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_SSIDformat].CMsgBoxType);
                    dkForm.BlockUI(false);
                    btn_apply.Enabled = true;
                    return;
                }

                if (!dkForm.mWiFiDock.IsDockLinkActive())
                {
                    dkForm.BlockUI(true);
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_IsDockLinkActive].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_IsDockLinkActive].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_IsDockLinkActive].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_IsDockLinkActive].CMsgBoxType);
                    dkForm.BlockUI(false);
                    btn_apply.Enabled = true;
                    return;
                }

                // isSetDockSSID stays true after any of these early returns.
                if(isSetDockSSID && !CDockInfo.SetDockSSID(GetDockIPAddr, getSetSSID_str))
                {
                    dkForm.BlockUI(true);
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.Fail_to_change_SSID_to_device].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.Fail_to_change_SSID_to_device].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.Fail_to_change_SSID_to_device].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.Fail_to_change_SSID_to_device].CMsgBoxType);
                    dkForm.BlockUI(false);
                    return;
                }

                // Runs only after any SSID send has succeeded. Apply stays disabled on this
                // failure and on an SSID failure, unlike the two checks above.
                if (isSetChannel && !dkForm.mWiFiDock.SetDockChannel(getChgCh))
                {                  
                    dkForm.BlockUI(true);                  
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SetDockChannel_failed].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SetDockChannel_failed].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SetDockChannel_failed].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SetDockChannel_failed].CMsgBoxType);
                    dkForm.BlockUI(false);                   
                    return;
                }
               
            }
            else
            {
                Console.WriteLine("No need to change SSID at local");
            }

            //Need to change the quality
            if (isSetDockQuality)
            {
                Console.WriteLine("isSetDockQuality = true");
                // The new value is saved first. dockQuality.getSMI_QualityCur() then refreshes
                // SMI_QualityCur, which is copied into ReEncodeQulity before the block is sent.
                SetupIni.SetIniStr("SMI", "QualityCur", getChgQuality.ToString());
                // Short pause on the UI thread between the ini write and the service query.
                Thread.Sleep(100);
                // The current quality block is fetched from the service client, edited in place,
                // and sent back in full, so its other fields keep the values the service reported.
                CSM768Quality getChSmiQulity = dkForm.mWiFiDock.mMLMSSrvClient.GetSMI768Quality();
                dockQuality.getSMI_QualityCur();
                getChSmiQulity.ReEncodeQulity = dockQuality.SMI_QualityCur;
                // Called on the block after its ReEncodeQulity has been replaced and before it is
                // sent back.
                dockQuality.CheckImgQuality_tmp(getChSmiQulity);
                Console.WriteLine("update_SetSMI768Quality");
                dkForm.mWiFiDock.mMLMSSrvClient.SetSMI768Quality(getChSmiQulity);
            }

            if (isNeedToReboot)
            {
                // Stops the dock before rebooting. The 10000 ms wait goes on handling the UI
                // thread's messages, so the application keeps responding; this form takes no
                // input meanwhile.
                dkForm.EnterDockStopForUpdate();
                Enabled = false;
                // Polls about every 50 ms until the 10 s deadline, which is roughly 200 passes,
                // pumping messages on each pass.
                for (DateTime waitEnd = DateTime.Now.AddMilliseconds(10000); DateTime.Now < waitEnd; Thread.Sleep(50))
                    Application.DoEvents();
                Enabled = true;
                Console.WriteLine("Start to reboot dock!!");
                // The reboot is requested first and the server link is removed right after, within
                // the same pass.
                dkForm.mWiFiDock.RebootDockAsync();
                dkForm.mWiFiDock.RemoveServer();

            }

            // Runs when the SSID or the quality changed. RemoveServer is done exactly once, either
            // here or in the reboot block.
            if (getSetSSID_str != OldDockSSID || isSetDockQuality)
            {
                // Without a reboot, this is the only place the dock is stopped and its server
                // removed for an SSID or quality change.
                if (!isNeedToReboot)// if it needs to reboot, dockstopforupdate and remove server had done in above
                {
                    dkForm.EnterDockStopForUpdate();
                    dkForm.mWiFiDock.RemoveServer();
                }

                // Reset
                if (getSetSSID_str != OldDockSSID)
                {
                    // getSetSSID_str differs from OldDockSSID only when isSetDockSSID was set, so
                    // this records the SSID that was just sent.
                    dkForm.mWiFiDock.SettingFormdocksetting.ssid = getSetSSID_str;

                    // Only the ssid field of SettingFormdocksetting is updated before it is
                    // applied.
                    dkForm.SetDockSetting(dkForm.mWiFiDock.SettingFormdocksetting);
                }


                 // Channel_Check For pairing           
                if (!isSetChannel)
                {
                    Console.WriteLine("setting form - btn_chgCh_Click - Change Target!! Check channel enable");
                    // If the channel was left unchanged, the flag is cleared so the P2P channel
                    // gets checked again when pairing.
                    dkForm.IsP2PChannelChecked = false;
                }
                
                // This message is shown only without a reboot. The reboot case shows its own
                // message after ApplyDockUISetting.
                if (!isNeedToReboot)
                {
                    dkForm.BlockUI(true);
                    MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_N].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_N].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_N].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_N].CMsgBoxType);
                    dkForm.BlockUI(false);
                }


            }

            // Runs on every Apply that passed the checks, whether or not anything changed.
            dkForm.ApplyDockUISetting();

            //when it need to reboot... so ui ask here to wait
            if (isNeedToReboot)
            {
                dkForm.BlockUI(true);
                MessageForm.Show(CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_Y].Title[MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_Y].Context[0, MessageForm.MsgBoxLanguage] + CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_Y].Context[1, MessageForm.MsgBoxLanguage], CMLUIUX.mMsgBoxStr[(int)MsgIdx.SettingForm_chgch_isDockNdReboot_Y].CMsgBoxType);
                dkForm.BlockUI(false);
            }

            // Closes without touching result, so Show() returns whatever value result held before
            // Apply ran.
            this.Close();
            #endregion

        }

        /// <summary>
        /// Container for designer components. Dispose releases it when it is not null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer components before the base form releases its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control. Several controls are kept with Visible false,
        /// including all of groupBox1 and lb_cboxDefaultCH. They still exist for the code:
        /// lb_cboxDefaultCH supplies the localized placeholder text, and tbox_setPwd carries the
        /// password.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Mddockpwd = new Button();
            this.btn_apply = new Button();
            this.tbox_setPwd = new TextBox();
            this.groupBox2 = new GroupBox();
            this.tbox_mdSSID = new TextBox();
            this.lb_curSSID = new Label();
            this.lb_curssidtxt = new Label();
            this.lb_MDssidTxt = new Label();
            this.label1 = new Label();
            this.lb_IPaddrtxt = new Label();
            this.tbox_setSSID = new TextBox();
            this.btn_Mddockssid = new Button();
            this.cbox_wifiChannel = new ComboBox();
            this.lb_selectChtxt = new Label();
            this.AutoStart_checkBox = new CheckBox();
            this.Hidden_checkBox = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.lb_curChsta = new Label();
            this.lb_cursetchtxt = new Label();
            this.Check_Btn = new Button();
            this.label_Qua = new Label();
            this.panel_Qua = new Panel();
            this.radioBtn_QuaMax = new RadioButton();
            this.radioBtn_QuaMid = new RadioButton();
            this.radioBtn_QuaMin = new RadioButton();
            this.lb_cboxDefaultCH = new Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel_Qua.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Mddockpwd
            // 
            this.btn_Mddockpwd.Location = new Point(41, 46);
            this.btn_Mddockpwd.Margin = new Padding(2);
            this.btn_Mddockpwd.Name = "btn_Mddockpwd";
            this.btn_Mddockpwd.Size = new Size(125, 24);
            this.btn_Mddockpwd.TabIndex = 29;
            this.btn_Mddockpwd.Text = "Change PW";
            this.btn_Mddockpwd.UseVisualStyleBackColor = true;
            this.btn_Mddockpwd.Visible = false;
            // 
            // btn_apply
            // 
            this.btn_apply.Location = new Point(68, 220);
            this.btn_apply.Margin = new Padding(2);
            this.btn_apply.Name = "btn_apply";
            this.btn_apply.Size = new Size(108, 30);
            this.btn_apply.TabIndex = 26;
            this.btn_apply.Text = "Apply";
            this.btn_apply.UseVisualStyleBackColor = true;
            this.btn_apply.Click += new EventHandler(this.btn_chgCh_Click);
            // 
            // tbox_setPwd
            // 
            this.tbox_setPwd.Location = new Point(104, 63);
            this.tbox_setPwd.Margin = new Padding(2);
            this.tbox_setPwd.MaxLength = 16;
            this.tbox_setPwd.Name = "tbox_setPwd";
            this.tbox_setPwd.Size = new Size(185, 26);
            this.tbox_setPwd.TabIndex = 3;
            this.tbox_setPwd.Visible = false;
            this.tbox_setPwd.WordWrap = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbox_mdSSID);
            this.groupBox2.Controls.Add(this.lb_curSSID);
            this.groupBox2.Controls.Add(this.lb_curssidtxt);
            this.groupBox2.Controls.Add(this.lb_MDssidTxt);
            this.groupBox2.Font = new Font("Microsoft JhengHei", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.groupBox2.Location = new Point(25, 95);
            this.groupBox2.Margin = new Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(2);
            this.groupBox2.Size = new Size(395, 90);
            this.groupBox2.TabIndex = 28;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Device ID";
            // 
            // tbox_mdSSID
            // 
            this.tbox_mdSSID.Font = new Font("Microsoft JhengHei", 10.2F);
            this.tbox_mdSSID.Location = new Point(187, 51);
            this.tbox_mdSSID.MaxLength = 20;
            this.tbox_mdSSID.Name = "tbox_mdSSID";
            this.tbox_mdSSID.Size = new Size(190, 26);
            this.tbox_mdSSID.TabIndex = 9;
            // 
            // lb_curSSID
            // 
            this.lb_curSSID.AutoSize = true;
            this.lb_curSSID.Font = new Font("Microsoft JhengHei", 10.2F);
            this.lb_curSSID.Location = new Point(187, 24);
            this.lb_curSSID.Name = "lb_curSSID";
            this.lb_curSSID.Size = new Size(17, 18);
            this.lb_curSSID.TabIndex = 25;
            this.lb_curSSID.Text = "...";
            // 
            // lb_curssidtxt
            // 
            this.lb_curssidtxt.Font = new Font("Microsoft JhengHei", 10.2F);
            this.lb_curssidtxt.Location = new Point(17, 24);
            this.lb_curssidtxt.Name = "lb_curssidtxt";
            this.lb_curssidtxt.Size = new Size(160, 16);
            this.lb_curssidtxt.TabIndex = 24;
            this.lb_curssidtxt.Text = "Current Device ID:";
            this.lb_curssidtxt.TextAlign = ContentAlignment.TopRight;
            // 
            // lb_MDssidTxt
            // 
            this.lb_MDssidTxt.Font = new Font("Microsoft JhengHei", 10.2F);
            this.lb_MDssidTxt.Location = new Point(17, 55);
            this.lb_MDssidTxt.Name = "lb_MDssidTxt";
            this.lb_MDssidTxt.Size = new Size(160, 16);
            this.lb_MDssidTxt.TabIndex = 23;
            this.lb_MDssidTxt.Text = "Edit Device ID:";
            this.lb_MDssidTxt.TextAlign = ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(112, 26);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(50, 18);
            this.label1.TabIndex = 12;
            this.label1.Text = "SSID : ";
            // 
            // lb_IPaddrtxt
            // 
            this.lb_IPaddrtxt.AutoSize = true;
            this.lb_IPaddrtxt.Location = new Point(72, 72);
            this.lb_IPaddrtxt.Margin = new Padding(2, 0, 2, 0);
            this.lb_IPaddrtxt.Name = "lb_IPaddrtxt";
            this.lb_IPaddrtxt.Size = new Size(83, 18);
            this.lb_IPaddrtxt.TabIndex = 4;
            this.lb_IPaddrtxt.Text = "Passwords :";
            this.lb_IPaddrtxt.Visible = false;
            // 
            // tbox_setSSID
            // 
            this.tbox_setSSID.Location = new Point(104, 23);
            this.tbox_setSSID.Margin = new Padding(2);
            this.tbox_setSSID.MaxLength = 32;
            this.tbox_setSSID.Name = "tbox_setSSID";
            this.tbox_setSSID.Size = new Size(185, 26);
            this.tbox_setSSID.TabIndex = 11;
            this.tbox_setSSID.WordWrap = false;
            // 
            // btn_Mddockssid
            // 
            this.btn_Mddockssid.FlatAppearance.BorderSize = 0;
            this.btn_Mddockssid.FlatAppearance.MouseOverBackColor = Color.Blue;
            this.btn_Mddockssid.FlatStyle = FlatStyle.Flat;
            this.btn_Mddockssid.Font = new Font("Microsoft JhengHei", 10.2F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(136)));
            this.btn_Mddockssid.Location = new Point(87, 30);
            this.btn_Mddockssid.Margin = new Padding(2);
            this.btn_Mddockssid.Name = "btn_Mddockssid";
            this.btn_Mddockssid.Size = new Size(141, 26);
            this.btn_Mddockssid.TabIndex = 30;
            this.btn_Mddockssid.TabStop = false;
            this.btn_Mddockssid.Text = "Advanced Settings";
            this.btn_Mddockssid.UseVisualStyleBackColor = true;
            this.btn_Mddockssid.Visible = false;
            // 
            // cbox_wifiChannel
            // 
            this.cbox_wifiChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbox_wifiChannel.FormattingEnabled = true;
            this.cbox_wifiChannel.Location = new Point(105, 17);
            this.cbox_wifiChannel.Margin = new Padding(2);
            this.cbox_wifiChannel.Name = "cbox_wifiChannel";
            this.cbox_wifiChannel.Size = new Size(132, 26);
            this.cbox_wifiChannel.TabIndex = 26;
            // 
            // lb_selectChtxt
            // 
            this.lb_selectChtxt.AutoSize = true;
            this.lb_selectChtxt.Location = new Point(30, 20);
            this.lb_selectChtxt.Margin = new Padding(2, 0, 2, 0);
            this.lb_selectChtxt.Name = "lb_selectChtxt";
            this.lb_selectChtxt.Size = new Size(71, 18);
            this.lb_selectChtxt.TabIndex = 23;
            this.lb_selectChtxt.Text = "Channel :";
            // 
            // AutoStart_checkBox
            // 
            this.AutoStart_checkBox.AutoSize = true;
            this.AutoStart_checkBox.Location = new Point(104, 65);
            this.AutoStart_checkBox.Margin = new Padding(2);
            this.AutoStart_checkBox.Name = "AutoStart_checkBox";
            this.AutoStart_checkBox.Size = new Size(95, 22);
            this.AutoStart_checkBox.TabIndex = 21;
            this.AutoStart_checkBox.Text = "AutoStart ";
            this.AutoStart_checkBox.UseVisualStyleBackColor = true;
            this.AutoStart_checkBox.Visible = false;
            // 
            // Hidden_checkBox
            // 
            this.Hidden_checkBox.AutoSize = true;
            this.Hidden_checkBox.Location = new Point(33, 190);
            this.Hidden_checkBox.Name = "Hidden_checkBox";
            this.Hidden_checkBox.Size = new Size(115, 22);
            this.Hidden_checkBox.TabIndex = 19;
            this.Hidden_checkBox.Text = "Hidden Form";
            this.Hidden_checkBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_Mddockpwd);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lb_IPaddrtxt);
            this.groupBox1.Controls.Add(this.tbox_setSSID);
            this.groupBox1.Controls.Add(this.lb_curChsta);
            this.groupBox1.Controls.Add(this.lb_cursetchtxt);
            this.groupBox1.Controls.Add(this.btn_Mddockssid);
            this.groupBox1.Controls.Add(this.tbox_setPwd);
            this.groupBox1.Controls.Add(this.AutoStart_checkBox);
            this.groupBox1.Location = new Point(407, 344);
            this.groupBox1.Margin = new Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(2);
            this.groupBox1.Size = new Size(303, 98);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Local";
            this.groupBox1.Visible = false;
            // 
            // lb_curChsta
            // 
            this.lb_curChsta.AutoSize = true;
            this.lb_curChsta.Location = new Point(166, 30);
            this.lb_curChsta.Margin = new Padding(2, 0, 2, 0);
            this.lb_curChsta.Name = "lb_curChsta";
            this.lb_curChsta.Size = new Size(110, 18);
            this.lb_curChsta.TabIndex = 24;
            this.lb_curChsta.Text = "Not Connected";
            this.lb_curChsta.Visible = false;
            // 
            // lb_cursetchtxt
            // 
            this.lb_cursetchtxt.AutoSize = true;
            this.lb_cursetchtxt.Location = new Point(101, 34);
            this.lb_cursetchtxt.Margin = new Padding(2, 0, 2, 0);
            this.lb_cursetchtxt.Name = "lb_cursetchtxt";
            this.lb_cursetchtxt.Size = new Size(146, 18);
            this.lb_cursetchtxt.TabIndex = 22;
            this.lb_cursetchtxt.Text = "Current set channel :";
            this.lb_cursetchtxt.Visible = false;
            // 
            // Check_Btn
            // 
            this.Check_Btn.Location = new Point(282, 220);
            this.Check_Btn.Name = "Check_Btn";
            this.Check_Btn.Size = new Size(108, 30);
            this.Check_Btn.TabIndex = 20;
            this.Check_Btn.Text = "Close";
            this.Check_Btn.UseVisualStyleBackColor = true;
            this.Check_Btn.Click += new EventHandler(this.Check_Btn_Click);
            // 
            // label_Qua
            // 
            this.label_Qua.AutoSize = true;
            this.label_Qua.Location = new Point(30, 60);
            this.label_Qua.Margin = new Padding(2, 0, 2, 0);
            this.label_Qua.Name = "label_Qua";
            this.label_Qua.Size = new Size(76, 18);
            this.label_Qua.TabIndex = 37;
            this.label_Qua.Text = "Optimize :";
            // 
            // panel_Qua
            // 
            this.panel_Qua.Controls.Add(this.radioBtn_QuaMax);
            this.panel_Qua.Controls.Add(this.radioBtn_QuaMid);
            this.panel_Qua.Controls.Add(this.radioBtn_QuaMin);
            this.panel_Qua.Location = new Point(106, 55);
            this.panel_Qua.Name = "panel_Qua";
            this.panel_Qua.Size = new Size(327, 29);
            this.panel_Qua.TabIndex = 36;
            // 
            // radioBtn_QuaMax
            // 
            this.radioBtn_QuaMax.Location = new Point(201, 3);
            this.radioBtn_QuaMax.Name = "radioBtn_QuaMax";
            this.radioBtn_QuaMax.Size = new Size(120, 22);
            this.radioBtn_QuaMax.TabIndex = 37;
            this.radioBtn_QuaMax.Text = "Image Quality";
            this.radioBtn_QuaMax.UseVisualStyleBackColor = true;
            // 
            // radioBtn_QuaMid
            // 
            this.radioBtn_QuaMid.Location = new Point(115, 3);
            this.radioBtn_QuaMid.Name = "radioBtn_QuaMid";
            this.radioBtn_QuaMid.Size = new Size(88, 22);
            this.radioBtn_QuaMid.TabIndex = 36;
            this.radioBtn_QuaMid.Text = "Balance";
            this.radioBtn_QuaMid.UseVisualStyleBackColor = true;
            // 
            // radioBtn_QuaMin
            // 
            this.radioBtn_QuaMin.Location = new Point(3, 3);
            this.radioBtn_QuaMin.Name = "radioBtn_QuaMin";
            this.radioBtn_QuaMin.Size = new Size(115, 22);
            this.radioBtn_QuaMin.TabIndex = 35;
            this.radioBtn_QuaMin.Text = "Performance";
            this.radioBtn_QuaMin.UseVisualStyleBackColor = true;
            // 
            // lb_cboxDefaultCH
            // 
            this.lb_cboxDefaultCH.AutoSize = true;
            this.lb_cboxDefaultCH.Location = new Point(247, 20);
            this.lb_cboxDefaultCH.Margin = new Padding(2, 0, 2, 0);
            this.lb_cboxDefaultCH.Name = "lb_cboxDefaultCH";
            this.lb_cboxDefaultCH.Size = new Size(110, 18);
            this.lb_cboxDefaultCH.TabIndex = 38;
            this.lb_cboxDefaultCH.Text = "Not Connected";
            this.lb_cboxDefaultCH.Visible = false;
            // 
            // SettingForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(469, 266);
            this.Controls.Add(this.lb_cboxDefaultCH);
            this.Controls.Add(this.label_Qua);
            this.Controls.Add(this.panel_Qua);
            this.Controls.Add(this.btn_apply);
            this.Controls.Add(this.Hidden_checkBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbox_wifiChannel);
            this.Controls.Add(this.lb_selectChtxt);
            this.Controls.Add(this.Check_Btn);
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Microsoft JhengHei", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Setting";
            this.TopMost = true;
            this.Load += new EventHandler(this.SettingForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel_Qua.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Button btn_Mddockpwd;
        private Button btn_apply;
        /// <summary>
        /// Hidden text box that carries the dock IP at open and the new password after
        /// Change_btn_Click.
        /// </summary>
        private TextBox tbox_setPwd;
        private GroupBox groupBox2;
        private TextBox tbox_mdSSID;
        private Label lb_curSSID;
        private Label lb_curssidtxt;
        private Label lb_MDssidTxt;
        private Label label1;
        private Label lb_IPaddrtxt;
        private TextBox tbox_setSSID;
        private Button btn_Mddockssid;
        /// <summary>
        /// Drop-down-only list, so its items and selection come only from UpdateDropDownList_Ch.
        /// </summary>
        private ComboBox cbox_wifiChannel;
        private Label lb_selectChtxt;
        private CheckBox AutoStart_checkBox;
        private CheckBox Hidden_checkBox;
        private GroupBox groupBox1;
        private Label lb_curChsta;
        private Label lb_cursetchtxt;
        private Button Check_Btn;
        private Label label_Qua;
        private Panel panel_Qua;
        private RadioButton radioBtn_QuaMax;
        private RadioButton radioBtn_QuaMid;
        private RadioButton radioBtn_QuaMin;
        /// <summary>
        /// Never shown. Its localized Text is copied into the channel box as the placeholder entry.
        /// </summary>
        private Label lb_cboxDefaultCH;

    }
}
