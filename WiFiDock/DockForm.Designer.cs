namespace WiFiDock
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// DockForm window: ID, Status and Signal rows, Start and Stop, the AutoDisplay check box, one
    /// context menu shared by the window and the tray icon.
    /// </summary>
    public partial class DockForm
    {
        private IContainer components = null;
        private Label lb_ID;
        private Label lb_IDValue;
        private Label lb_Status;
        private Label lb_StatusValue;
        private Label lb_Signal;
        private Label lb_SignalValue;
        private Button btn_Start;
        private Button btn_Stop;
        private CheckBox cbox_AutoDisplay;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuItem_Setting;
        private ToolStripMenuItem menuItem_About;
        private ToolStripMenuItem menuItem_Close;
        private NotifyIcon notifyIcon;

        /// <summary>
        /// Clean up any resources being used; the tray icon is one of the components.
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
            this.components = new Container();
            this.lb_ID = new Label();
            this.lb_IDValue = new Label();
            this.lb_Status = new Label();
            this.lb_StatusValue = new Label();
            this.lb_Signal = new Label();
            this.lb_SignalValue = new Label();
            this.btn_Start = new Button();
            this.btn_Stop = new Button();
            this.cbox_AutoDisplay = new CheckBox();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.menuItem_Setting = new ToolStripMenuItem();
            this.menuItem_About = new ToolStripMenuItem();
            this.menuItem_Close = new ToolStripMenuItem();
            this.notifyIcon = new NotifyIcon(this.components);
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();

            //
            // lb_ID
            //
            this.lb_ID.Location = new Point(12, 15);
            this.lb_ID.Name = "lb_ID";
            this.lb_ID.Size = new Size(80, 20);
            this.lb_ID.TabIndex = 0;
            this.lb_ID.Text = "ID:";
            this.lb_ID.TextAlign = ContentAlignment.MiddleRight;

            //
            // lb_IDValue
            //
            this.lb_IDValue.Location = new Point(98, 15);
            this.lb_IDValue.Name = "lb_IDValue";
            this.lb_IDValue.Size = new Size(200, 20);
            this.lb_IDValue.TabIndex = 1;
            this.lb_IDValue.Text = "...";
            this.lb_IDValue.TextAlign = ContentAlignment.MiddleLeft;

            //
            // lb_Status
            //
            this.lb_Status.Location = new Point(12, 42);
            this.lb_Status.Name = "lb_Status";
            this.lb_Status.Size = new Size(80, 20);
            this.lb_Status.TabIndex = 2;
            this.lb_Status.Text = "Status:";
            this.lb_Status.TextAlign = ContentAlignment.MiddleRight;

            //
            // lb_StatusValue
            //
            this.lb_StatusValue.Location = new Point(98, 42);
            this.lb_StatusValue.Name = "lb_StatusValue";
            this.lb_StatusValue.Size = new Size(200, 20);
            this.lb_StatusValue.TabIndex = 3;
            this.lb_StatusValue.Text = "Loading";
            this.lb_StatusValue.TextAlign = ContentAlignment.MiddleLeft;

            //
            // lb_Signal
            //
            this.lb_Signal.Location = new Point(12, 69);
            this.lb_Signal.Name = "lb_Signal";
            this.lb_Signal.Size = new Size(80, 20);
            this.lb_Signal.TabIndex = 4;
            this.lb_Signal.Text = "Signal:";
            this.lb_Signal.TextAlign = ContentAlignment.MiddleRight;

            //
            // lb_SignalValue
            //
            this.lb_SignalValue.Location = new Point(98, 69);
            this.lb_SignalValue.Name = "lb_SignalValue";
            this.lb_SignalValue.Size = new Size(200, 20);
            this.lb_SignalValue.TabIndex = 5;
            this.lb_SignalValue.Text = "-";
            this.lb_SignalValue.TextAlign = ContentAlignment.MiddleLeft;

            //
            // btn_Start
            //
            this.btn_Start.Enabled = false;
            this.btn_Start.Location = new Point(24, 102);
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.Size = new Size(120, 30);
            this.btn_Start.TabIndex = 6;
            this.btn_Start.Text = "Start";
            this.btn_Start.UseVisualStyleBackColor = true;
            this.btn_Start.Click += this.btn_Start_Click;

            //
            // btn_Stop
            //
            this.btn_Stop.Enabled = false;
            this.btn_Stop.Location = new Point(166, 102);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new Size(120, 30);
            this.btn_Stop.TabIndex = 7;
            this.btn_Stop.Text = "Stop";
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Click += this.btn_Stop_Click;

            //
            // cbox_AutoDisplay
            //
            this.cbox_AutoDisplay.AutoSize = true;
            this.cbox_AutoDisplay.Location = new Point(24, 145);
            this.cbox_AutoDisplay.Name = "cbox_AutoDisplay";
            this.cbox_AutoDisplay.Size = new Size(120, 22);
            this.cbox_AutoDisplay.TabIndex = 8;
            this.cbox_AutoDisplay.Text = "AutoDisplay";
            this.cbox_AutoDisplay.UseVisualStyleBackColor = true;

            //
            // contextMenu
            //
            this.contextMenu.Items.AddRange(new ToolStripItem[] { this.menuItem_Setting, this.menuItem_About, this.menuItem_Close });
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new Size(140, 70);

            //
            // menuItem_Setting
            //
            this.menuItem_Setting.Name = "menuItem_Setting";
            this.menuItem_Setting.Size = new Size(140, 22);
            this.menuItem_Setting.Text = "Setting";
            this.menuItem_Setting.Click += this.menuItem_Setting_Click;

            //
            // menuItem_About
            //
            this.menuItem_About.Name = "menuItem_About";
            this.menuItem_About.Size = new Size(140, 22);
            this.menuItem_About.Text = "About";
            this.menuItem_About.Click += this.menuItem_About_Click;

            //
            // menuItem_Close
            //
            this.menuItem_Close.Name = "menuItem_Close";
            this.menuItem_Close.Size = new Size(140, 22);
            this.menuItem_Close.Text = "Close";
            this.menuItem_Close.Click += this.menuItem_Close_Click;

            //
            // notifyIcon
            //
            this.notifyIcon.ContextMenuStrip = this.contextMenu;
            this.notifyIcon.Text = "WiFiDock";
            this.notifyIcon.Visible = false;

            //
            // DockForm
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(310, 180);
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.cbox_AutoDisplay);
            this.Controls.Add(this.btn_Stop);
            this.Controls.Add(this.btn_Start);
            this.Controls.Add(this.lb_SignalValue);
            this.Controls.Add(this.lb_Signal);
            this.Controls.Add(this.lb_StatusValue);
            this.Controls.Add(this.lb_Status);
            this.Controls.Add(this.lb_IDValue);
            this.Controls.Add(this.lb_ID);
            this.Font = new Font("Microsoft JhengHei", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DockForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "WiFiDock";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
