/*
 * Logs the user in through an embedded browser. Login works out the return address, opens the
 * login page and blocks in ShowDialog. HandleNavigated checks every finished navigation against
 * that address. When a navigation arrives there, the cookies the browser holds for that page go to
 * the cookie manager to be written to disk, and the dialog closes with OK. Login must set
 * returnUri and webCookiesManager before any navigation, because the handler reads both.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Web;
using System.Windows.Forms;
using NorlaNor.Windows.App;
using NorlaNor.Windows.App.Helpers;
using NLog;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Shows the NorlaNor login page; when the login reaches its return address, stores the site's cookies.
    /// </summary>
    public class AuthenticationForm : Form, IAuthenticationForm
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private IContainer components;
        private WebBrowser webBrowser;
        private Uri returnUri;
        private IWebCookiesManager webCookiesManager;

        public AuthenticationForm()
        {
            InitializeComponent();
        }

        public void Login(Uri loginFormLocation, IWebCookiesManager webCookiesManager)
        {
            this.webCookiesManager = webCookiesManager;
            // ParseQueryString decodes the value, so ReturnUrl=%2Fhome gives "/home". That
            // relative path is resolved against the login page's scheme and host. With no
            // ReturnUrl, the site root is assumed.
            string returnUrl = HttpUtility.ParseQueryString(loginFormLocation.Query)["ReturnUrl"] ?? "/";
            returnUri = new Uri(loginFormLocation, returnUrl);

            webBrowser.Navigate(loginFormLocation);
            ShowDialog();
        }

        private void HandleNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Only the path is compared, and case is ignored, so an arrival that carries its own
            // query string still counts. Every other page, including the login page, is passed
            // over.
            if (e.Url == null || !e.Url.AbsolutePath.Equals(returnUri.AbsolutePath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            CookieContainer cookies = InternetCookiesHelper.GetUriCookieContainer(e.Url);
            // With no cookies, the dialog stays open and DialogResult is left unset, so the user
            // can keep trying.
            if (cookies == null)
            {
                logger.Warn("Login reached {0}, but no cookies were found.", e.Url);
                return;
            }

            webCookiesManager.StoreCookiesToDisk(cookies);
            logger.Debug("Login cookies stored.");
            DialogResult = DialogResult.OK;
            Close();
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
            webBrowser = new WebBrowser();
            SuspendLayout();
            // 
            // webBrowser
            // 
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Name = "webBrowser";
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.Navigated += HandleNavigated;
            // 
            // AuthenticationForm
            // 
            ClientSize = new System.Drawing.Size(480, 520);
            Controls.Add(webBrowser);
            MinimizeBox = false;
            Name = "AuthenticationForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Log in to NorlaNor";
            ResumeLayout(false);
        }
    }
}
