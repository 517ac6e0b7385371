/*
 * Shows modal message boxes for info, warnings and errors. Warnings and errors are written to the
 * log first, while info messages are only shown.
 */
using System.Windows.Forms;
using NLog;

namespace NorlaNor.Windows.App
{
    public class NotificationManager : INotificationManager
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public void Info(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public void Warning(string title, string message)
        {
            logger.Warn("{0}: {1}", title, message);

            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public void Error(string title, string message)
        {
            // Logged before the box is shown, since MessageBox.Show blocks until the user closes
            // it.
            logger.Error("{0}: {1}", title, message);

            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
