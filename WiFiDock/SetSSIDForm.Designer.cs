namespace WiFiDock
{
  partial class SetSSIDForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.lb_MDssidTxt = new System.Windows.Forms.Label();
      this.lb_chkpwdtxt = new System.Windows.Forms.Label();
      this.tbox_chkpwd = new System.Windows.Forms.TextBox();
      this.btn_confirm = new System.Windows.Forms.Button();
      this.lb_decpSSID = new System.Windows.Forms.Label();
      this.lb_curSSID = new System.Windows.Forms.Label();
      this.lb_curssidtxt = new System.Windows.Forms.Label();
      this.btn_cancel = new System.Windows.Forms.Button();
      this.tbox_mdSSID = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // lb_MDssidTxt
      // 
      this.lb_MDssidTxt.AutoSize = true;
      this.lb_MDssidTxt.Location = new System.Drawing.Point(62, 126);
      this.lb_MDssidTxt.Name = "lb_MDssidTxt";
      this.lb_MDssidTxt.Size = new System.Drawing.Size(102, 16);
      this.lb_MDssidTxt.TabIndex = 0;
      this.lb_MDssidTxt.Text = "Modified SSID :  ";
      // 
      // lb_chkpwdtxt
      // 
      this.lb_chkpwdtxt.AutoSize = true;
      this.lb_chkpwdtxt.Location = new System.Drawing.Point(42, 162);
      this.lb_chkpwdtxt.Name = "lb_chkpwdtxt";
      this.lb_chkpwdtxt.Size = new System.Drawing.Size(109, 16);
      this.lb_chkpwdtxt.TabIndex = 1;
      this.lb_chkpwdtxt.Text = "Check Passwords :";
      this.lb_chkpwdtxt.Visible = false;
      // 
      // tbox_chkpwd
      // 
      this.tbox_chkpwd.Location = new System.Drawing.Point(185, 159);
      this.tbox_chkpwd.MaxLength = 16;
      this.tbox_chkpwd.Name = "tbox_chkpwd";
      this.tbox_chkpwd.Size = new System.Drawing.Size(208, 23);
      this.tbox_chkpwd.TabIndex = 2;
      this.tbox_chkpwd.Visible = false;
      this.tbox_chkpwd.TextChanged += new System.EventHandler(this.tbox_chkpwd_TextChanged);
      // 
      // btn_confirm
      // 
      this.btn_confirm.Location = new System.Drawing.Point(38, 239);
      this.btn_confirm.Name = "btn_confirm";
      this.btn_confirm.Size = new System.Drawing.Size(161, 27);
      this.btn_confirm.TabIndex = 3;
      this.btn_confirm.Text = "Confirm";
      this.btn_confirm.UseVisualStyleBackColor = true;
      this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);
      // 
      // lb_decpSSID
      // 
      this.lb_decpSSID.AutoSize = true;
      this.lb_decpSSID.Font = new System.Drawing.Font("Microsoft JhengHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
      this.lb_decpSSID.Location = new System.Drawing.Point(21, 22);
      this.lb_decpSSID.MaximumSize = new System.Drawing.Size(380, 0);
      this.lb_decpSSID.Name = "lb_decpSSID";
      this.lb_decpSSID.Size = new System.Drawing.Size(377, 32);
      this.lb_decpSSID.TabIndex = 5;
      this.lb_decpSSID.Text = "Please enter the passwords to confirm modifying SSID of the dock\r\n\r\n";
      // 
      // lb_curSSID
      // 
      this.lb_curSSID.AutoSize = true;
      this.lb_curSSID.Location = new System.Drawing.Point(185, 93);
      this.lb_curSSID.Name = "lb_curSSID";
      this.lb_curSSID.Size = new System.Drawing.Size(17, 16);
      this.lb_curSSID.TabIndex = 7;
      this.lb_curSSID.Text = "...";
      // 
      // lb_curssidtxt
      // 
      this.lb_curssidtxt.AutoSize = true;
      this.lb_curssidtxt.Location = new System.Drawing.Point(34, 93);
      this.lb_curssidtxt.Name = "lb_curssidtxt";
      this.lb_curssidtxt.Size = new System.Drawing.Size(116, 16);
      this.lb_curssidtxt.TabIndex = 6;
      this.lb_curssidtxt.Text = "Current Dock SSID :";
      // 
      // btn_cancel
      // 
      this.btn_cancel.Location = new System.Drawing.Point(285, 239);
      this.btn_cancel.Name = "btn_cancel";
      this.btn_cancel.Size = new System.Drawing.Size(164, 27);
      this.btn_cancel.TabIndex = 8;
      this.btn_cancel.Text = "Cancel";
      this.btn_cancel.UseVisualStyleBackColor = true;
      this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
      // 
      // tbox_mdSSID
      // 
      this.tbox_mdSSID.Location = new System.Drawing.Point(185, 123);
      this.tbox_mdSSID.MaxLength = 32;
      this.tbox_mdSSID.Name = "tbox_mdSSID";
      this.tbox_mdSSID.Size = new System.Drawing.Size(208, 23);
      this.tbox_mdSSID.TabIndex = 9;
      // 
      // SetSSIDForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(469, 278);
      this.Controls.Add(this.tbox_mdSSID);
      this.Controls.Add(this.btn_cancel);
      this.Controls.Add(this.lb_curSSID);
      this.Controls.Add(this.lb_curssidtxt);
      this.Controls.Add(this.lb_decpSSID);
      this.Controls.Add(this.btn_confirm);
      this.Controls.Add(this.tbox_chkpwd);
      this.Controls.Add(this.lb_chkpwdtxt);
      this.Controls.Add(this.lb_MDssidTxt);
      this.Font = new System.Drawing.Font("Microsoft JhengHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SetSSIDForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Modify SSID";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label lb_MDssidTxt;
    private System.Windows.Forms.Label lb_chkpwdtxt;
    private System.Windows.Forms.TextBox tbox_chkpwd;
    private System.Windows.Forms.Button btn_confirm;
    private System.Windows.Forms.Label lb_decpSSID;
    private System.Windows.Forms.Label lb_curSSID;
    private System.Windows.Forms.Label lb_curssidtxt;
    private System.Windows.Forms.Button btn_cancel;
    private System.Windows.Forms.TextBox tbox_mdSSID;
  }
}
