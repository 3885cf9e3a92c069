/*
 * Dialog for changing the dock's settings password. The constructor presets the result to Abort
 * and hides the forget checkbox, Cancel sets Cancel and closes, and the checkbox locks or unlocks
 * the current-password box.
 */
using System;
using System.Windows.Forms;



namespace WiFiDock
{
  public partial class SetPwdForm : Form
  {
    //new password is setting
    public string SettingPwds = "";


    public SetPwdForm()
    {
      InitializeComponent();
      
      this.DialogResult = DialogResult.Abort;
      cbox_fgPwd.Visible = false;

    }

    private void btn_close_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;            
      this.Close();
    }

    private void btn_modifyPwd_Click(object sender, EventArgs e)
    {
    }

    private void cbox_fgPwd_CheckedChanged(object sender, EventArgs e)
    {

      if (cbox_fgPwd.Checked)
      {
        this.tbox_curPwd.Enabled = false;
        // Clearing as well as disabling keeps a typed value from lingering while the box is
        // locked.
        this.tbox_curPwd.Clear();
      }
      else
      {
        this.tbox_curPwd.Enabled = true;
      }

    }


  }
}
