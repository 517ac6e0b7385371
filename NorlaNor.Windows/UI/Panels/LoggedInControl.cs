/*
 * Account panel for a logged-in user. It shows read-only user, e-mail and last-sync fields, an
 * automatic-sync checkbox, and buttons to sync now and to log out. Each button action goes to
 * IApiClient or raises an ApplicationEvents notification, then calls RefreshFormAction when one is
 * set. The text fields and checkbox are public, and this class never fills them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Client;

namespace NorlaNor.Windows.UI.Panels
{
    /// <summary>
    /// Account state when the user is logged in: user, last synchronization, automatic synchronization, log out, sync now.
    /// </summary>
    public class LoggedInControl : UserControl
    {
        private readonly IApiClient apiClient;
        private readonly Properties.Settings appSettings = Properties.Settings.Default;
        private IContainer components;
        private TableLayoutPanel layoutPanel;
        /// <summary>
        /// Public and never written in this class, so their values must be set by the code that
        /// holds the control.
        /// </summary>
        public TextBox txtUser;
        public TextBox txtEmail;
        public TextBox txtSyncTime;
        public CheckBox chkSyncAutomatically;
        private FlowLayoutPanel buttonsPanel;
        private Button btnSyncNow;
        private Button btnLogOut;

        public LoggedInControl()
        {
            apiClient = ConfiguredUnityContainer.GetContainer().Resolve<IApiClient>();
            InitializeComponent();
        }

        /// <summary>
        /// Refreshes the account form after the state has changed.
        /// </summary>
        public Action RefreshFormAction { get; set; }

        private void btnLogOut_Click(object sender, EventArgs e)
        {
            // The log-out happens first so that the refresh that follows sees the logged-out
            // state.
            apiClient.LogOut();
            RefreshForm();
        }

        private void btnSyncNow_Click(object sender, EventArgs e)
        {
            // Synchronization is requested through ApplicationEvents rather than carried out here.
            ApplicationEvents.GetInstance().OnSynchronizeRequested();
            RefreshForm();
        }

        private void chkSyncAutomatically_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early when the box already matches the stored setting, so assigning Checked
            // from the saved value neither saves nor raises an event; only a real change is saved
            // and announced.
            if (chkSyncAutomatically.Checked == appSettings.SynchronizeAutomatically)
            {
                return;
            }

            appSettings.SynchronizeAutomatically = chkSyncAutomatically.Checked;
            appSettings.Save();
            ApplicationEvents.GetInstance().OnSynchronizeAutomaticallySettingChanged(chkSyncAutomatically.Checked);
        }

        private void RefreshForm()
        {
            // With no action set, both buttons still do their work but nothing is refreshed.
            if (RefreshFormAction != null)
            {
                RefreshFormAction();
            }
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

        private static TextBox NewReadOnlyTextBox(string name)
        {
            // Read-only and borderless, so the values look like plain text yet can still be
            // selected and copied.
            return new TextBox { Name = name, ReadOnly = true, BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        }

        private void InitializeComponent()
        {
            layoutPanel = new TableLayoutPanel();
            txtUser = NewReadOnlyTextBox("txtUser");
            txtEmail = NewReadOnlyTextBox("txtEmail");
            txtSyncTime = NewReadOnlyTextBox("txtSyncTime");
            chkSyncAutomatically = new CheckBox();
            buttonsPanel = new FlowLayoutPanel();
            btnSyncNow = new Button();
            btnLogOut = new Button();
            SuspendLayout();
            // 
            // chkSyncAutomatically
            // 
            chkSyncAutomatically.AutoSize = true;
            chkSyncAutomatically.Name = "chkSyncAutomatically";
            chkSyncAutomatically.Text = "Synchronize automatically";
            chkSyncAutomatically.CheckedChanged += chkSyncAutomatically_CheckedChanged;
            // 
            // layoutPanel
            // 
            layoutPanel.ColumnCount = 2;
            layoutPanel.Controls.Add(NewLabel("User:"), 0, 0);
            layoutPanel.Controls.Add(txtUser, 1, 0);
            layoutPanel.Controls.Add(NewLabel("E-mail:"), 0, 1);
            layoutPanel.Controls.Add(txtEmail, 1, 1);
            layoutPanel.Controls.Add(NewLabel("Last sync:"), 0, 2);
            layoutPanel.Controls.Add(txtSyncTime, 1, 2);
            layoutPanel.Controls.Add(chkSyncAutomatically, 0, 3);
            layoutPanel.SetColumnSpan(chkSyncAutomatically, 2);
            layoutPanel.Dock = DockStyle.Fill;
            layoutPanel.Padding = new Padding(10);
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnLogOut);
            buttonsPanel.Controls.Add(btnSyncNow);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // 
            // btnSyncNow
            // 
            btnSyncNow.AutoSize = true;
            btnSyncNow.Name = "btnSyncNow";
            btnSyncNow.Text = "Sync now";
            btnSyncNow.Click += btnSyncNow_Click;
            // 
            // btnLogOut
            // 
            btnLogOut.AutoSize = true;
            btnLogOut.Image = Properties.Resources.sign_out16;
            btnLogOut.Name = "btnLogOut";
            btnLogOut.Text = "Log out";
            btnLogOut.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLogOut.Click += btnLogOut_Click;
            // 
            // LoggedInControl
            // 
            Controls.Add(layoutPanel);
            Controls.Add(buttonsPanel);
            Name = "LoggedInControl";
            Size = new Size(334, 180);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
