using System;
using NorlaNor.Windows.App;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Form in which the user logs in to the NorlaNor site.
    /// </summary>
    public interface IAuthenticationForm
    {
        /// <summary>
        /// Shows the login page. The cookies manager receives the site's cookies once login
        /// completes.
        /// </summary>
        void Login(Uri loginFormLocation, IWebCookiesManager webCookiesManager);
    }
}
