namespace WiFiDock
{
  partial class SetPwdForm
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
      this.lb_decpSetPwdtxt = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.lb_Newpwdtxt = new System.Windows.Forms.Label();
      this.btn_close = new System.Windows.Forms.Button();
      this.tbox_curPwd = new System.Windows.Forms.TextBox();
      this.tbox_newpwds = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.tbox_cfnewpwd = new System.Windows.Forms.TextBox();
      this.btn_modifyPwd = new System.Windows.Forms.Button();
      this.cbox_fgPwd = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // lb_decpSetPwdtxt
      // 
      this.lb_decpSetPwdtxt.AutoSize = true;
      this.lb_decpSetPwdtxt.Location = new System.Drawing.Point(20, 30);
      this.lb_decpSetPwdtxt.Name = "lb_decpSetPwdtxt";
      this.lb_decpSetPwdtxt.Size = new System.Drawing.Size(362, 19);
      this.lb_decpSetPwdtxt.TabIndex = 0;
      this.lb_decpSetPwdtxt.Text = "Please enter the passwords for settings at the dock\r\n";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(90, 79);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(141, 19);
      this.label2.TabIndex = 1;
      this.label2.Text = "Current Password :";
      // 
      // lb_Newpwdtxt
      // 
      this.lb_Newpwdtxt.AutoSize = true;
      this.lb_Newpwdtxt.Location = new System.Drawing.Point(104, 120);
      this.lb_Newpwdtxt.Name = "lb_Newpwdtxt";
      this.lb_Newpwdtxt.Size = new System.Drawing.Size(127, 19);
      this.lb_Newpwdtxt.TabIndex = 2;
      this.lb_Newpwdtxt.Text = "New Passwords :";
      // 
      // btn_close
      // 
      this.btn_close.Location = new System.Drawing.Point(417, 229);
      this.btn_close.Name = "btn_close";
      this.btn_close.Size = new System.Drawing.Size(133, 29);
      this.btn_close.TabIndex = 3;
      this.btn_close.Text = "Cancel";
      this.btn_close.UseVisualStyleBackColor = true;
      this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
      // 
      // tbox_curPwd
      // 
      this.tbox_curPwd.Location = new System.Drawing.Point(237, 76);
      this.tbox_curPwd.MaxLength = 16;
      this.tbox_curPwd.Name = "tbox_curPwd";
      this.tbox_curPwd.Size = new System.Drawing.Size(233, 27);
      this.tbox_curPwd.TabIndex = 4;
      // 
      // tbox_newpwds
      // 
      this.tbox_newpwds.Location = new System.Drawing.Point(237, 117);
      this.tbox_newpwds.MaxLength = 16;
      this.tbox_newpwds.Name = "tbox_newpwds";
      this.tbox_newpwds.Size = new System.Drawing.Size(233, 27);
      this.tbox_newpwds.TabIndex = 5;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(20, 158);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(211, 19);
      this.label4.TabIndex = 6;
      this.label4.Text = "Comfirmed New passwords :";
      // 
      // tbox_cfnewpwd
      // 
      this.tbox_cfnewpwd.Location = new System.Drawing.Point(237, 155);
      this.tbox_cfnewpwd.MaxLength = 16;
      this.tbox_cfnewpwd.Name = "tbox_cfnewpwd";
      this.tbox_cfnewpwd.Size = new System.Drawing.Size(233, 27);
      this.tbox_cfnewpwd.TabIndex = 7;
      // 
      // btn_modifyPwd
      // 
      this.btn_modifyPwd.Location = new System.Drawing.Point(157, 229);
      this.btn_modifyPwd.Name = "btn_modifyPwd";
      this.btn_modifyPwd.Size = new System.Drawing.Size(125, 29);
      this.btn_modifyPwd.TabIndex = 8;
      this.btn_modifyPwd.Text = "Modify";
      this.btn_modifyPwd.UseVisualStyleBackColor = true;
      this.btn_modifyPwd.Click += new System.EventHandler(this.btn_modifyPwd_Click);
      // 
      // cbox_fgPwd
      // 
      this.cbox_fgPwd.AutoSize = true;
      this.cbox_fgPwd.Location = new System.Drawing.Point(488, 78);
      this.cbox_fgPwd.Name = "cbox_fgPwd";
      this.cbox_fgPwd.Size = new System.Drawing.Size(156, 23);
      this.cbox_fgPwd.TabIndex = 9;
      this.cbox_fgPwd.Text = "Forget Passwords";
      this.cbox_fgPwd.UseVisualStyleBackColor = true;
      this.cbox_fgPwd.CheckedChanged += new System.EventHandler(this.cbox_fgPwd_CheckedChanged);
      // 
      // SetPwdForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(671, 270);
      this.Controls.Add(this.cbox_fgPwd);
      this.Controls.Add(this.btn_modifyPwd);
      this.Controls.Add(this.tbox_cfnewpwd);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.tbox_newpwds);
      this.Controls.Add(this.tbox_curPwd);
      this.Controls.Add(this.btn_close);
      this.Controls.Add(this.lb_Newpwdtxt);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.lb_decpSetPwdtxt);
      this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.Name = "SetPwdForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Set Password";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label lb_decpSetPwdtxt;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lb_Newpwdtxt;
    private System.Windows.Forms.Button btn_close;
    private System.Windows.Forms.TextBox tbox_curPwd;
    private System.Windows.Forms.TextBox tbox_newpwds;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbox_cfnewpwd;
    private System.Windows.Forms.Button btn_modifyPwd;
    private System.Windows.Forms.CheckBox cbox_fgPwd;
  }
}
