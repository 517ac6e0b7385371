/*
 * Shows the user's account status in a fixed dialog. The constructor resolves the API client and
 * notification manager, builds the window and calls RefreshAccountForm. That method swaps in a
 * loading animation and queries the API on a background task. Depending on authentication, it adds
 * either a NotLoggedInControl or a LoggedInControl filled from Me on the UI thread via
 * ThreadAwareUiManipulator.SyncForm. Either panel receives RefreshAccountForm, so it can rebuild
 * the form itself.
 */
#region

using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Client;
using NorlaNor.Windows.UI.Panels;
using Humanizer;

#endregion

namespace NorlaNor.Windows.UI.Forms
{
    public class AccountForm : Form
    {
        private readonly IApiClient apiClient;
        private readonly Properties.Settings appSettings = Properties.Settings.Default;
        private readonly INotificationManager notificationManager;
        private IContainer components;
        private PictureBox loaderPictureBox;

        public AccountForm()
        {
            // Both services are resolved before RefreshAccountForm runs, because its background
            // task uses them right away.
            apiClient = ConfiguredUnityContainer.GetContainer().Resolve<IApiClient>();
            notificationManager = ConfiguredUnityContainer.GetContainer().Resolve<INotificationManager>();

            InitializeComponent();
            RefreshAccountForm();
        }

        private void RefreshAccountForm()
        {
            // Disposing a child also removes it from Controls, so index 0 is always the next
            // remaining control and the loop ends when the collection is empty.
            while (Controls.Count > 0)
            {
                Controls[0].Dispose();
            }

            Controls.Clear();
            // A fresh loader is needed on every refresh, since the previous one was disposed
            // above.
            InitAjaxLoader();

            // The API calls run off the UI thread, and every control change is marshalled back
            // through SyncForm.Invoke.
            Task.Run(() => {
                try
                {
                    var isAuth = apiClient.IsAuthenticated();
                    if (!isAuth)
                    {
                        ThreadAwareUiManipulator.SyncForm.Invoke(new MethodInvoker(() =>
                        {
                            var notLoggedInControl = new NotLoggedInControl();
                            Controls.Add(notLoggedInControl);
                            notLoggedInControl.Dock = DockStyle.Fill;
                            loaderPictureBox.Visible = false;
                            // The panel can call this to rebuild the form from scratch, rerunning
                            // the authentication check.
                            notLoggedInControl.RefreshFormAction = RefreshAccountForm;
                        }));
                    }
                    else
                    {
                        var userInfo = apiClient.Me();
                        ThreadAwareUiManipulator.SyncForm.Invoke(new MethodInvoker(() =>
                        {
                            // A LastSyncTime equal to DateTime.MinValue means no sync has happened
                            // yet; any other value becomes relative text from Humanize, such as "2
                            // hours ago".
                            var syncTime = appSettings.LastSyncTime == DateTime.MinValue
                                ? "Not yet synchronized"
                                : appSettings.LastSyncTime.Humanize();

                            var loggedInControl = new LoggedInControl
                            {
                                txtEmail = { Text = userInfo.UserName },
                                txtUser = { Text = userInfo.UserName },
                                txtSyncTime = { Text = syncTime },
                                chkSyncAutomatically = { Checked = appSettings.SynchronizeAutomatically }
                            };

                            Controls.Add(loggedInControl);
                            loggedInControl.Dock = DockStyle.Fill;
                            loaderPictureBox.Visible = false;
                            loggedInControl.RefreshFormAction = RefreshAccountForm;
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, from either API call or from the UI updates, shows an error
                    // notification and closes the dialog instead of leaving the loader spinning.
                    notificationManager.Error("NorlaNor Account", "Unable to obtain information.\r\nError: " + ex.Message);
                    ThreadAwareUiManipulator.CloseForm(this);
                }
            });
        }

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
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(334, 180);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AccountForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "NorlaNor Account";
            ResumeLayout(false);

        }

        /// <summary>
        /// The loader is docked to fill the 334 by 180 client area, so the animated image sits
        /// centred until a panel covers it.
        /// </summary>
        private void InitAjaxLoader()
        {
            // 
            // loaderPictureBox
            // 
            loaderPictureBox = new PictureBox();
            ((ISupportInitialize)(loaderPictureBox)).BeginInit();
            loaderPictureBox.Dock = DockStyle.Fill;
            loaderPictureBox.Image = Properties.Resources.loader;
            loaderPictureBox.Location = new System.Drawing.Point(0, 0);
            loaderPictureBox.Name = "loaderPictureBox";
            loaderPictureBox.Size = new System.Drawing.Size(334, 180);
            loaderPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            loaderPictureBox.TabIndex = 0;
            loaderPictureBox.TabStop = false;
            Controls.Add(loaderPictureBox);
            ((ISupportInitialize)(loaderPictureBox)).EndInit();
        }
    }
}
