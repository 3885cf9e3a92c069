namespace AlneLia
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// MessageForm layout.
    /// </summary>
    public partial class MessageForm : Form
    {
        private IContainer components = null;
        private PictureBox Logo_pic;
        private Label lb_Title;
        private Label lb_Text;
        private Button OK_button;
        private Button Cancel_button;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.Logo_pic = new PictureBox();
            this.lb_Title = new Label();
            this.lb_Text = new Label();
            this.OK_button = new Button();
            this.Cancel_button = new Button();
            ((ISupportInitialize)this.Logo_pic).BeginInit();
            this.SuspendLayout();

            //
            // Logo_pic
            //
            this.Logo_pic.Location = new Point(20, 20);
            this.Logo_pic.Name = "Logo_pic";
            this.Logo_pic.Size = new Size(60, 60);
            this.Logo_pic.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Logo_pic.TabIndex = 0;
            this.Logo_pic.TabStop = false;

            //
            // lb_Title
            //
            this.lb_Title.BackColor = Color.Transparent;
            this.lb_Title.Font = new Font("微軟正黑體", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(136)));
            this.lb_Title.ForeColor = Color.White;
            this.lb_Title.Location = new Point(95, 20);
            this.lb_Title.Name = "lb_Title";
            this.lb_Title.Size = new Size(285, 28);
            this.lb_Title.TabIndex = 1;
            this.lb_Title.Text = "Title";

            //
            // lb_Text
            //
            this.lb_Text.BackColor = Color.Transparent;
            this.lb_Text.Font = new Font("微軟正黑體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.lb_Text.ForeColor = Color.White;
            this.lb_Text.Location = new Point(95, 55);
            this.lb_Text.Name = "lb_Text";
            this.lb_Text.Size = new Size(285, 50);
            this.lb_Text.TabIndex = 2;
            this.lb_Text.Text = "Text";

            //
            // OK_button
            //
            this.OK_button.BackColor = Color.White;
            this.OK_button.FlatStyle = FlatStyle.Flat;
            this.OK_button.ForeColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.OK_button.Location = new Point(300, 120);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new Size(80, 28);
            this.OK_button.TabIndex = 3;
            this.OK_button.Text = "OK";
            this.OK_button.UseVisualStyleBackColor = false;
            this.OK_button.Click += this.OK_button_Click;

            //
            // Cancel_button
            //
            this.Cancel_button.BackColor = Color.White;
            this.Cancel_button.FlatStyle = FlatStyle.Flat;
            this.Cancel_button.ForeColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.Cancel_button.Location = new Point(210, 120);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(80, 28);
            this.Cancel_button.TabIndex = 4;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.UseVisualStyleBackColor = false;
            this.Cancel_button.Visible = false;
            this.Cancel_button.Click += this.Cancel_button_Click;

            //
            // MessageForm
            //
            this.AcceptButton = this.OK_button;
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(141)))), ((int)(((byte)(221)))));
            this.ClientSize = new Size(400, 165);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.lb_Text);
            this.Controls.Add(this.lb_Title);
            this.Controls.Add(this.Logo_pic);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MessageForm";
            ((ISupportInitialize)this.Logo_pic).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
