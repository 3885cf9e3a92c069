namespace AlneLia
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// AboutForm.
    /// </summary>
    public partial class AboutForm : Form
    {
        /// <summary>
        /// version.
        /// </summary>
        public static string version = "1.0.0.0";

        /// <summary>
        /// Product_Name.
        /// </summary>
        public static string Product_Name = "Default_Product_Name";

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm" /> class.
        /// </summary>
        /// <param name="CompanyName">CompanyName.</param>
        /// <param name="ProductName">ProductName.</param>
        /// <param name="AppVersion">AppVersion.</param>
        public AboutForm(string CompanyName, string ProductName, string AppVersion)
        {
            this.InitializeComponent();

            // The constructor overwrites these static fields, so every later reader of version or
            // Product_Name sees the values from the most recently built AboutForm.
            Product_Name = ProductName;
            version = AppVersion;
            // The labels are set after InitializeComponent because that call creates them and
            // gives them their default text.
            this.lb_Version.Text = "Version " + version;
            this.lb_Product_Name.Text = Product_Name;
        }

        /// <summary>
        /// Handles the Click event of the Close_button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Close_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
