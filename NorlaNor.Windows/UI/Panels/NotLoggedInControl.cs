/*
 * Offers the two ways out of the logged-out account state: a Log in button and a sign-up link. The
 * API client comes from the shared Unity container when the control is built. Log in calls the
 * client's Connect and runs RefreshFormAction only after Connect returns, so the hosting form
 * rereads the account state after the connection attempt. The link passes the client's SignUpUrl
 * to Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Client;

namespace NorlaNor.Windows.UI.Panels
{
    /// <summary>
    /// Account state when the user is not logged in: log in or sign up.
    /// </summary>
    public class NotLoggedInControl : UserControl
    {
        private readonly IApiClient apiClient;
        private IContainer components;
        private Label lblNotLoggedIn;
        private Button btnLogin;
        private LinkLabel lnkSignUp;

        public NotLoggedInControl()
        {
            apiClient = ConfiguredUnityContainer.GetContainer().Resolve<IApiClient>();
            InitializeComponent();
        }

        /// <summary>
        /// Refreshes the account form after the state has changed.
        /// </summary>
        public Action RefreshFormAction { get; set; }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            apiClient.Connect();
            // The host may leave RefreshFormAction unset; the click then only connects.
            if (RefreshFormAction != null)
            {
                RefreshFormAction();
            }
        }

        private void lnkSignUp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(apiClient.SignUpUrl.AbsoluteUri);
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
            lblNotLoggedIn = new Label();
            btnLogin = new Button();
            lnkSignUp = new LinkLabel();
            SuspendLayout();
            // 
            // lblNotLoggedIn
            // 
            lblNotLoggedIn.AutoSize = true;
            lblNotLoggedIn.Location = new Point(20, 20);
            lblNotLoggedIn.Name = "lblNotLoggedIn";
            lblNotLoggedIn.Text = "You are not logged in to your NorlaNor account.";
            // 
            // btnLogin
            // 
            btnLogin.Location = new Point(20, 60);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(100, 28);
            btnLogin.Text = "Log in";
            btnLogin.Click += btnLogin_Click;
            // 
            // lnkSignUp
            // 
            lnkSignUp.AutoSize = true;
            lnkSignUp.Location = new Point(20, 110);
            lnkSignUp.Name = "lnkSignUp";
            lnkSignUp.Text = "No account yet? Sign up";
            lnkSignUp.LinkClicked += lnkSignUp_LinkClicked;
            // 
            // NotLoggedInControl
            // 
            Controls.Add(lblNotLoggedIn);
            Controls.Add(btnLogin);
            Controls.Add(lnkSignUp);
            Name = "NotLoggedInControl";
            Size = new Size(334, 180);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
