using System.Diagnostics;

namespace Hobbyist_Core
{
    public static class BrowserHelper
    {
        /// <summary>
        /// Shell execution hands the address to the default browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Process.Start(url);
        }
    }
}
