namespace AlneLia
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// AboutForm.
    /// </summary>
    public partial class AboutForm : Form
    {
        private IContainer components = null;
        private Label lb_Product_Name;
        private Label lb_Version;
        private Label lb_copyright;
        private Button Close_button;
        private PictureBox Logo_pic;
        private PictureBox Logo_pic2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless a designer container is created; the check lets
            // disposal continue either way.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Base disposal must run on both paths so that the window handle and child controls
            // are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_Product_Name = new Label();
            this.lb_Version = new Label();
            this.lb_copyright = new Label();
            this.Close_button = new Button();
            this.Logo_pic = new PictureBox();
            this.Logo_pic2 = new PictureBox();
            ((ISupportInitialize)this.Logo_pic).BeginInit();
            ((ISupportInitialize)this.Logo_pic2).BeginInit();
            this.SuspendLayout();

            //
            // lb_Product_Name
            //
            this.lb_Product_Name.BackColor = Color.Transparent;
            this.lb_Product_Name.Font = new Font("微軟正黑體", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.lb_Product_Name.ForeColor = Color.White;
            this.lb_Product_Name.Location = new Point(120, 50);
            this.lb_Product_Name.Name = "lb_Product_Name";
            this.lb_Product_Name.Size = new Size(210, 40);
            this.lb_Product_Name.TabIndex = 0;
            this.lb_Product_Name.Text = "Product Name";

            //
            // lb_Version
            //
            this.lb_Version.BackColor = Color.Transparent;
            this.lb_Version.Font = new Font("微軟正黑體", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(136)));
            this.lb_Version.ForeColor = Color.White;
            this.lb_Version.Location = new Point(120, 130);
            this.lb_Version.Name = "lb_Version";
            this.lb_Version.Size = new Size(210, 20);
            this.lb_Version.TabIndex = 1;
            this.lb_Version.Text = "Version Number";

            //
            // lb_copyright
            //
            this.lb_copyright.BackColor = Color.Transparent;
            this.lb_copyright.Font = new Font("微軟正黑體 Light", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.lb_copyright.ForeColor = Color.White;
            this.lb_copyright.Location = new Point(120, 160);
            this.lb_copyright.Name = "lb_copyright";
            this.lb_copyright.Size = new Size(210, 50);
            this.lb_copyright.TabIndex = 2;
            this.lb_copyright.Text = "Copyright Evritra 2017.\r\nAll right reserved.\r\n\r\n\r\n\r\n";

            //
            // Close_button
            //
            this.Close_button.BackColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.Close_button.FlatAppearance.BorderSize = 0;
            this.Close_button.FlatStyle = FlatStyle.Flat;
            this.Close_button.Location = new Point(344, 13);
            this.Close_button.Name = "Close_button";
            this.Close_button.Size = new Size(24, 23);
            this.Close_button.TabIndex = 3;
            this.Close_button.Text = "X";
            this.Close_button.UseVisualStyleBackColor = false;
            this.Close_button.Click += this.Close_button_Click;

            //
            // Logo_pic
            //
            this.Logo_pic.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right))));
            this.Logo_pic.Location = new Point(30, 20);
            this.Logo_pic.Name = "Logo_pic";
            this.Logo_pic.Size = new Size(70, 70);
            this.Logo_pic.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Logo_pic.TabIndex = 4;
            this.Logo_pic.TabStop = false;

            //
            // Logo_pic2
            //
            this.Logo_pic2.Location = new Point(350, 130);
            this.Logo_pic2.Name = "Logo_pic2";
            this.Logo_pic2.Size = new Size(30, 90);
            this.Logo_pic2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Logo_pic2.TabIndex = 5;
            this.Logo_pic2.TabStop = false;

            //
            // AboutForm
            //
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.ClientSize = new Size(380, 240);
            this.ControlBox = false;
            this.Controls.Add(this.Logo_pic2);
            this.Controls.Add(this.Logo_pic);
            this.Controls.Add(this.Close_button);
            this.Controls.Add(this.lb_copyright);
            this.Controls.Add(this.lb_Version);
            this.Controls.Add(this.lb_Product_Name);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AboutForm";
            ((ISupportInitialize)this.Logo_pic).EndInit();
            ((ISupportInitialize)this.Logo_pic2).EndInit();
            this.ResumeLayout(false);
        }
    }
}
