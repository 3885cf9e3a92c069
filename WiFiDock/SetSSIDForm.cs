/*
 * Dialog for renaming the dock's network. It shows the current name and prefills the proposed one.
 * On Confirm it runs three checks in order (format, the DIRECT- prefix, then the entered check
 * value), stopping at the first failure with an error message. Cancel clears the result name
 * before closing.
 */
using System;
using System.Windows.Forms;

using AlneLia;

namespace WiFiDock
{
  public partial class SetSSIDForm : Form
  {

    public string getSetSSID = "";
    private string curSSID = "";

    public SetSSIDForm(string CurSSIDstr, string MdSSIDstr)
    {
      InitializeComponent();
      this.DialogResult = DialogResult.Abort;
      
      //display            
      lb_curSSID.Text = CurSSIDstr;
      tbox_mdSSID.Text = MdSSIDstr;
      curSSID = CurSSIDstr; 
    }

    private void tbox_chkpwd_TextChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Sets the trimmed name and OK, which closes the modal dialog, only after the name checks and
    /// the password check pass; on a failure the dialog stays open.
    /// </summary>
    private void btn_confirm_Click(object sender, EventArgs e)
    {
      // The check value is read from the main form's dock object each time Confirm is clicked, not
      // when the dialog is built.
      string CurPw = Program.DkForm.mWiFiDock.DockIP;
      string inChkpw = tbox_chkpwd.Text.Trim();
      string inSSID=tbox_mdSSID.Text.Trim();

      //check SSID
      if (!ValidationFunc.ValidateSSID(inSSID, ValidationFunc.max_SSID_length)) {
        AlneLia.MessageForm.Show("SSID format error",
          "The SSID length should be 10~25 and contain character only", AlneLia.MessageForm.MsgType.Error, false);
        return;
      }

      // The prefix test is case-sensitive, so a name such as "direct-abc" fails here.
      if (!inSSID.StartsWith("DIRECT-"))
      {
        AlneLia.MessageForm.Show("Failed to modify SSID", "SSID must start with DIRECT-", AlneLia.MessageForm.MsgType.Error,false);
        return; 
      }

      if (inChkpw != CurPw)
      {
        AlneLia.MessageForm.Show("Failed to modify SSID", "The passwords are incorrect", AlneLia.MessageForm.MsgType.Error, false);
        return;
      }

      getSetSSID = inSSID;          
      DialogResult = DialogResult.OK;          

    }

    private void btn_cancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      // Clearing the name means a caller reading getSetSSID after Cancel sees an empty string
      // rather than a stale value.
      this.getSetSSID = "";
      this.Close();
      
    }

  }


}
