using System;
using System.IO;

namespace Watchover_Core
{
    /// <summary>
    /// Where the programs are installed and where their data is kept.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// CommonApplicationData\Watchover, shared by the service and the configurator.
        /// </summary>
        public static string DataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Watchover");

        public static string SettingsPath
        {
            get { return Path.Combine(DataPath, "settings.json"); }
        }

        public static string DatabasePath
        {
            get { return Path.Combine(DataPath, "watchover.db"); }
        }

        public static string ScreenshotsPath
        {
            get { return Path.Combine(DataPath, "screenshots"); }
        }

        public static string LogPath
        {
            get { return Path.Combine(DataPath, "watchover.log"); }
        }

        /// <summary>
        /// The programs are installed in one folder with this assembly.
        /// </summary>
        public static string ConfiguratorPath
        {
            get { return Path.Combine(InstallPath, "Watchover_Configuration.exe"); }
        }

        public static string ServicePath
        {
            get { return Path.Combine(InstallPath, "Watchover_Service.exe"); }
        }

        private static string InstallPath
        {
            get { return Path.GetDirectoryName(typeof(PathHelper).Assembly.Location); }
        }
    }
}
