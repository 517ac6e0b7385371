/*
 * Builds the splash window from its designer layout, then writes the app version from
 * ApplicationVersionHelper into the version label as "Version: X (beta)." and raises the window.
 */
using System.Windows.Forms;
using NorlaNor.Windows.App.Helpers;

namespace NorlaNor.Windows.UI.Forms
{
    public partial class SplashForm : Form
    {
        public SplashForm()
        {
            InitializeComponent();
            ApplicationVersionHelper versionHelper = new ApplicationVersionHelper();
            string appVersion = versionHelper.GetAppVersion();
            versionLabel.Text = string.Format("Version: {0} (beta).", appVersion);
            this.BringToFront();
        }
    }
}
