/*
 * Collects the click handlers for the quick-access toolbar menu, each with the standard (sender,
 * EventArgs) signature so it can be attached to a menu item's Click event. They exit the app,
 * compose feedback email, show the about dialog, or open web pages in the default browser.
 */
namespace NorlaNor.Windows.UI
{
    using System;
    using System.Diagnostics;

    using Unity;

    using NorlaNor.Windows.App;
    using NorlaNor.Windows.App.Client;
    using NorlaNor.Windows.App.Helpers;
    using NorlaNor.Windows.UI.Forms;

    internal class QuickAccessToolbarActionHandlers
    {
        private const string FeedbackEmail = "feedback@mailbox.example";

        public void ExitAppMenuItemOnClick(object sender, EventArgs eventArgs)
        {
            // Exit is requested through the shared ApplicationEvents singleton instead of closing
            // here, so whoever subscribes to that event decides how shutdown happens.
            ApplicationEvents.GetInstance().OnApplicationExitRequested();
        }

        public void EmailAuthorHandler(object sender, EventArgs e)
        {
            var appHelper = new ApplicationVersionHelper();
            // The subject carries the running app version, so each feedback message identifies the
            // build that sent it.
            var mailTo = $"mailto:{FeedbackEmail}?subject=NorlaNor for Windows Feedback, v. {appHelper.GetAppVersion()}";
            // Process.Start with a mailto URI hands it to the shell, which opens the user's
            // default mail client.
            Process.Start(mailTo);
        }

        public void AboutAppHandler(object sender, EventArgs e)
        {
            var aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        public void GoToWebSite(object sender, EventArgs e)
        {
            // The client is resolved from the configured container on each click, so the site
            // address comes from whatever IApiClient is registered.
            var apiClient = ConfiguredUnityContainer.GetContainer().Resolve<IApiClient>();
            // AbsoluteUri gives the full escaped URL string needed by Process.Start.
            var url = apiClient.WebSiteUrl.AbsoluteUri;
            Process.Start(url);
        }

        public void DonateItemClick(object sender, EventArgs e)
        {
            Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=DONATION_ACCOUNT_ID&lc=US&item_name=NorlaNor&currency_code=USD");
        }
    }
}
