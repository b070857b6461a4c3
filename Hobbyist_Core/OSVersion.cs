using System;

namespace Hobbyist_Core
{
    /// <summary>
    /// Windows version checks.
    /// </summary>
    public static class OSVersion
    {
        /// <summary>
        /// Vista is Windows 6.0, so any major version below 6 is older.
        /// </summary>
        public static bool OlderThanVista()
        {
            return Environment.OSVersion.Version.Major < 6;
        }
    }
}
