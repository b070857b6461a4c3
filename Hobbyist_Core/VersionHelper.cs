using System;
using System.Configuration;
using System.Reflection;
using System.Threading;
using Hobbyist_Core.MessageBoxMetro;

namespace Hobbyist_Core
{
    /// <summary>
    /// The running program's version, and the check against the newest one that the UpdateUrl app
    /// setting answers with.
    /// </summary>
    public static class VersionHelper
    {
        public static string VersionStr
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Runs on a worker thread. A newer version is always announced; "up to date" and failures
        /// are told only when the user asked for the check.
        /// </summary>
        public static void CheckForUpdates(bool userAsked = false)
        {
            var appName = Assembly.GetEntryAssembly().GetName().Name;
            new Thread(() =>
            {
                string message;
                try
                {
                    var request = new WebPostRequest(ConfigurationManager.AppSettings["UpdateUrl"]);
                    request.Add("app", appName);
                    request.Add("version", VersionStr);
                    var newest = new Version(request.GetResponse().Trim());
                    if (newest > new Version(VersionStr))
                    {
                        message = "Version " + newest + " is available.";
                    }
                    else if (userAsked)
                    {
                        message = "You have the newest version.";
                    }
                    else
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                    if (!userAsked)
                    {
                        return;
                    }
                    message = "The check for updates failed.";
                }
                MessageBoxDispatcher.Instance.Show(message, appName, MessageBoxType.Ok, null);
            }) { IsBackground = true }.Start();
        }
    }
}
