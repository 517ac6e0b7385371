/*
 * Edits the proxy, update-check and debug-logging options in a fixed dialog. The constructor
 * copies the saved Settings and the logging manager's state into the controls. btnOk_Click
 * compares the controls with the saved values, writes and saves them, and applies the debug level.
 * It then raises an ApplicationEvents notification for each group that changed, while Cancel
 * writes nothing. The proxy inputs are enabled only while the proxy box is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Helpers;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// The settings that no ribbon tab shows: proxy, check for updates and debug logging.
    /// </summary>
    public class SettingsForm : Form
    {
        private readonly Settings appSettings = Settings.Default;
        private readonly ILoggingManager loggingManager;
        private readonly ApplicationEvents applicationEvents = ApplicationEvents.GetInstance();
        private IContainer components;
        private TableLayoutPanel layoutPanel;
        private CheckBox chkUseProxy;
        private TextBox txtProxyAddress;
        private NumericUpDown numProxyPort;
        private TextBox txtProxyUserName;
        private TextBox txtProxyPassword;
        private CheckBox chkCheckForUpdates;
        private CheckBox chkDebugLogging;
        private FlowLayoutPanel buttonsPanel;
        private Button btnOk;
        private Button btnCancel;

        public SettingsForm()
        {
            loggingManager = ConfiguredUnityContainer.GetContainer().Resolve<ILoggingManager>();
            InitializeComponent();

            chkUseProxy.Checked = appSettings.UseProxy;
            txtProxyAddress.Text = appSettings.ProxyAddress;
            // NumericUpDown throws when given a value outside its 1–65535 range, so the stored
            // port must lie in that range when the form is built.
            numProxyPort.Value = appSettings.ProxyPort;
            txtProxyUserName.Text = appSettings.ProxyUserName;
            // The password is stored in its encrypted form and is turned back into plain text only
            // to fill the box; btnOk_Click does the reverse before saving.
            txtProxyPassword.Text = appSettings.ProxyPassword.DecryptString().ToInsecureString();
            chkCheckForUpdates.Checked = appSettings.CheckForUpdates;
            chkDebugLogging.Checked = loggingManager.IsDebugLevelEnabled;
            // Called directly because assigning Checked raises CheckedChanged only when the value
            // differs from the default false; with UseProxy false the proxy inputs would otherwise
            // stay enabled.
            HandleUseProxyChanged(this, EventArgs.Empty);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string password = txtProxyPassword.Text.ToSecureString().EncryptString();
            // Both change flags are computed before any setting is written, because afterwards the
            // controls and the settings would compare equal and no event would be raised.
            bool proxyChanged = chkUseProxy.Checked != appSettings.UseProxy
                || txtProxyAddress.Text != appSettings.ProxyAddress
                || (int)numProxyPort.Value != appSettings.ProxyPort
                || txtProxyUserName.Text != appSettings.ProxyUserName
                || txtProxyPassword.Text != appSettings.ProxyPassword.DecryptString().ToInsecureString();
            bool checkForUpdatesChanged = chkCheckForUpdates.Checked != appSettings.CheckForUpdates;

            appSettings.UseProxy = chkUseProxy.Checked;
            appSettings.ProxyAddress = txtProxyAddress.Text.Trim();
            appSettings.ProxyPort = (int)numProxyPort.Value;
            appSettings.ProxyUserName = txtProxyUserName.Text.Trim();
            appSettings.ProxyPassword = password;
            appSettings.CheckForUpdates = chkCheckForUpdates.Checked;
            appSettings.Save();

            // Debug logging is held by the logging manager, not by Settings, so it is applied
            // separately and only when the box differs from the current level.
            if (chkDebugLogging.Checked != loggingManager.IsDebugLevelEnabled)
            {
                loggingManager.SetDebugMode(chkDebugLogging.Checked);
            }

            // The events are raised after Save, so the settings already hold the new values when
            // they fire; a group with no change raises nothing.
            if (proxyChanged)
            {
                applicationEvents.OnProxySettingsChanged();
            }

            if (checkForUpdatesChanged)
            {
                applicationEvents.OnCheckForUpdatesSettingsChanged();
            }

            Close();
        }

        /// <summary>
        /// Shared by the constructor and chkUseProxy.CheckedChanged; one chained assignment sets
        /// all four proxy inputs to the box's state.
        /// </summary>
        private void HandleUseProxyChanged(object sender, EventArgs e)
        {
            txtProxyAddress.Enabled = numProxyPort.Enabled = txtProxyUserName.Enabled = txtProxyPassword.Enabled = chkUseProxy.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static Label NewLabel(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        /// <summary>
        /// Builds a two-column table with labels on the left and inputs on the right, and
        /// checkboxes spanning both columns. The button strip is docked at the bottom and flows
        /// right to left, so Cancel, added first, sits rightmost. Cancel has no Click handler: as
        /// CancelButton with DialogResult.Cancel, it closes the dialog without touching any setting
        /// when the form is shown with ShowDialog.
        /// </summary>
        private void InitializeComponent()
        {
            layoutPanel = new TableLayoutPanel();
            chkUseProxy = new CheckBox();
            txtProxyAddress = new TextBox();
            numProxyPort = new NumericUpDown();
            txtProxyUserName = new TextBox();
            txtProxyPassword = new TextBox();
            chkCheckForUpdates = new CheckBox();
            chkDebugLogging = new CheckBox();
            buttonsPanel = new FlowLayoutPanel();
            btnOk = new Button();
            btnCancel = new Button();
            ((ISupportInitialize)(numProxyPort)).BeginInit();
            SuspendLayout();
            // 
            // chkUseProxy
            // 
            chkUseProxy.AutoSize = true;
            chkUseProxy.Name = "chkUseProxy";
            chkUseProxy.Text = "Use proxy server";
            chkUseProxy.CheckedChanged += HandleUseProxyChanged;
            // 
            // txtProxyAddress, numProxyPort, txtProxyUserName, txtProxyPassword
            // 
            txtProxyAddress.Name = "txtProxyAddress";
            txtProxyAddress.Width = 200;
            numProxyPort.Maximum = 65535;
            numProxyPort.Minimum = 1;
            numProxyPort.Name = "numProxyPort";
            txtProxyUserName.Name = "txtProxyUserName";
            txtProxyUserName.Width = 200;
            txtProxyPassword.Name = "txtProxyPassword";
            txtProxyPassword.UseSystemPasswordChar = true;
            txtProxyPassword.Width = 200;
            // 
            // chkCheckForUpdates
            // 
            chkCheckForUpdates.AutoSize = true;
            chkCheckForUpdates.Name = "chkCheckForUpdates";
            chkCheckForUpdates.Text = "Check for updates";
            // 
            // chkDebugLogging
            // 
            chkDebugLogging.AutoSize = true;
            chkDebugLogging.Name = "chkDebugLogging";
            chkDebugLogging.Text = "Debug logging";
            // 
            // layoutPanel
            // 
            layoutPanel.ColumnCount = 2;
            layoutPanel.Controls.Add(chkUseProxy, 0, 0);
            layoutPanel.SetColumnSpan(chkUseProxy, 2);
            layoutPanel.Controls.Add(NewLabel("Address:"), 0, 1);
            layoutPanel.Controls.Add(txtProxyAddress, 1, 1);
            layoutPanel.Controls.Add(NewLabel("Port:"), 0, 2);
            layoutPanel.Controls.Add(numProxyPort, 1, 2);
            layoutPanel.Controls.Add(NewLabel("User name:"), 0, 3);
            layoutPanel.Controls.Add(txtProxyUserName, 1, 3);
            layoutPanel.Controls.Add(NewLabel("Password:"), 0, 4);
            layoutPanel.Controls.Add(txtProxyPassword, 1, 4);
            layoutPanel.Controls.Add(chkCheckForUpdates, 0, 5);
            layoutPanel.SetColumnSpan(chkCheckForUpdates, 2);
            layoutPanel.Controls.Add(chkDebugLogging, 0, 6);
            layoutPanel.SetColumnSpan(chkDebugLogging, 2);
            layoutPanel.Dock = DockStyle.Fill;
            layoutPanel.Padding = new Padding(10);
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnCancel);
            buttonsPanel.Controls.Add(btnOk);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // 
            // btnOk
            // 
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // SettingsForm
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(340, 300);
            Controls.Add(layoutPanel);
            Controls.Add(buttonsPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = Resources.clipping_text;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Other settings";
            ((ISupportInitialize)(numProxyPort)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
