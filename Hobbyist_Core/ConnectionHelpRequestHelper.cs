using System;
using System.Configuration;
using System.Web;

namespace Hobbyist_Core
{
    public static class ConnectionHelpRequestHelper
    {
        /// <summary>
        /// The ConnectionHelpUrl app setting with the app, the port and this computer's name as
        /// query values.
        /// </summary>
        public static string ConnectionHelpString(string app, int port)
        {
            return ConfigurationManager.AppSettings["ConnectionHelpUrl"] + "?app=" + HttpUtility.UrlEncode(app) + "&port=" + port + "&computer=" + HttpUtility.UrlEncode(Environment.MachineName);
        }
    }
}
