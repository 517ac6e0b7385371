/*
 * Reports the version of the assembly containing this code as "major.minor.build.revision" text.
 */
using System.Reflection;

namespace NorlaNor.Windows.App.Helpers
{
    public class ApplicationVersionHelper
    {
        public string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
