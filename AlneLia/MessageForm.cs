namespace AlneLia
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The app's own message box: logo, title, text and OK; a Question adds Cancel. Each Show
    /// builds its own form and shows it modally on the calling thread, so any thread may call it.
    /// </summary>
    public partial class MessageForm : Form
    {
        #region Members
        public enum MsgType
        {
            Info,
            Warning,
            Error,
            Question
        }

        /// <summary>
        /// Language column of the CMLUIUX tables (0 English, 1 Simplified, 2 Traditional, 3 Japanese).
        /// </summary>
        public static int MsgBoxLanguage = 0;

        /// <summary>
        /// Setting.ini [FormSetting] MsgForm_Hide: non-zero hides Info and Warning messages.
        /// </summary>
        public static int MsgFormShow = 0;

        public static Image SetLogoPic;
        public static Icon SetIcon;

        private static readonly string[] OkText = { "OK", "确定", "確定", "OK" };
        private static readonly string[] CancelText = { "Cancel", "取消", "取消", "キャンセル" };

        /// <summary>
        /// Answer given by Show: set by a button; closing the form any other way leaves the
        /// default (OK, or Cancel for a Question).
        /// </summary>
        private DialogResult mResult;
        #endregion

        #region Functions
        public MessageForm(string title, string text, MsgType type, bool topMost)
        {
            this.InitializeComponent();

            int lang = (MsgBoxLanguage >= 0 && MsgBoxLanguage < OkText.Length) ? MsgBoxLanguage : 0;
            this.mResult = (type == MsgType.Question) ? DialogResult.Cancel : DialogResult.OK;
            this.Text = title;
            this.lb_Title.Text = title;
            this.lb_Text.Text = text;
            this.OK_button.Text = OkText[lang];
            this.Cancel_button.Text = CancelText[lang];
            this.Cancel_button.Visible = (type == MsgType.Question);
            this.Logo_pic.Image = SetLogoPic;
            if (SetIcon != null)
                this.Icon = SetIcon;
            if (type == MsgType.Error)
                this.lb_Title.ForeColor = Color.FromArgb(0xFF, 0xD0, 0x40);
            this.TopMost = topMost;

            // The title and text labels and the form grow with their wrapped text; the text sits
            // under the title (the designer's 7 px gap) and the buttons under the text.
            foreach (Label label in new[] { this.lb_Title, this.lb_Text })
                label.Height = Math.Max(label.Height,
                    TextRenderer.MeasureText(label.Text, label.Font, new Size(label.Width, int.MaxValue), TextFormatFlags.WordBreak).Height + 5);
            this.lb_Text.Top = this.lb_Title.Bottom + 7;
            int buttonTop = Math.Max(this.lb_Text.Bottom, this.Logo_pic.Bottom) + 15;
            this.OK_button.Top = buttonTop;
            this.Cancel_button.Top = buttonTop;
            this.ClientSize = new Size(this.ClientSize.Width, buttonTop + this.OK_button.Height + 15);
        }

        public static DialogResult Show(string title, string text, MsgType type)
        {
            return Show(title, text, type, false);
        }

        /// <param name="topMost">true keeps the box above every other window (used while the main window is blocked).</param>
        public static DialogResult Show(string title, string text, MsgType type, bool topMost)
        {
            Console.WriteLine("[INFO] Message (" + type + "): " + title);
            if (MsgFormShow != 0 && (type == MsgType.Info || type == MsgType.Warning))
                return DialogResult.OK;

            using (MessageForm form = new MessageForm(title, text, type, topMost))
            {
                form.ShowDialog();
                return form.mResult;
            }
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            this.mResult = DialogResult.OK;
            this.Close();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            this.mResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
    }
}
