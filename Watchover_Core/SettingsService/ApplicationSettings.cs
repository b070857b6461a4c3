using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Hobbyist_Core;
using Newtonsoft.Json;

namespace Watchover_Core.SettingsService
{
    /// <summary>
    /// The settings that the service and the configurator share, kept as JSON in
    /// PathHelper.SettingsPath and saved on every change. The service's own state goes through
    /// ServiceHelper.
    /// </summary>
    public class ApplicationSettings
    {
        public const int DefaultNetworkPort = 54330;
        public const string ServiceName = "Watchover Service";
        private static readonly Lazy<ApplicationSettings> _instance = new Lazy<ApplicationSettings>(() => new ApplicationSettings(PathHelper.SettingsPath));
        private readonly string _path;
        private readonly Stored _stored;

        /// <summary>
        /// What the file holds; a new one holds the defaults.
        /// </summary>
        private class Stored
        {
            public bool PasswordEmpty = true;
            public string PasswordHash;
            public bool WatchAllUsers = true;
            public int NetworkPort = DefaultNetworkPort;
        }

        /// <summary>
        /// A file that can't be read is replaced by the defaults, and SettingsCorrupted tells so.
        /// </summary>
        internal ApplicationSettings(string path)
        {
            _path = path;
            if (!File.Exists(path))
            {
                _stored = new Stored();
                return;
            }
            try
            {
                _stored = JsonConvert.DeserializeObject<Stored>(File.ReadAllText(path));
            }
            catch (Exception)
            {
            }
            if (_stored == null)
            {
                _stored = new Stored();
                SettingsCorrupted = true;
                Save();
            }
        }

        public static ApplicationSettings Instance
        {
            get { return _instance.Value; }
        }

        public bool SettingsCorrupted { get; private set; }

        /// <summary>
        /// Setting true also clears the password.
        /// </summary>
        public bool PasswordEmpty
        {
            get { return _stored.PasswordEmpty; }
            set
            {
                _stored.PasswordEmpty = value;
                if (value)
                {
                    _stored.PasswordHash = null;
                }
                Save();
            }
        }

        /// <summary>
        /// Only the password's SHA-256 hash is kept.
        /// </summary>
        public void SetPassword(string password)
        {
            _stored.PasswordHash = Hash(password);
            Save();
        }

        /// <summary>
        /// Any entry passes while no password was ever set.
        /// </summary>
        public bool CheckPassword(string password)
        {
            return _stored.PasswordHash == null || _stored.PasswordHash == Hash(password);
        }

        public bool WatchAllUsers
        {
            get { return _stored.WatchAllUsers; }
            set
            {
                _stored.WatchAllUsers = value;
                Save();
            }
        }

        public int NetworkPort
        {
            get { return _stored.NetworkPort; }
            set
            {
                _stored.NetworkPort = value;
                Save();
            }
        }

        /// <summary>
        /// Setting true goes back to the default port; setting false changes nothing.
        /// </summary>
        public bool NetworkPortIsDefault
        {
            get { return NetworkPort == DefaultNetworkPort; }
            set
            {
                if (value)
                {
                    NetworkPort = DefaultNetworkPort;
                }
            }
        }

        /// <summary>
        /// Whether the service starts with Windows.
        /// </summary>
        public bool ServiceEnabled
        {
            get { return ServiceHelper.IsAutostartEnabled(ServiceName); }
            set { ServiceHelper.SetServiceStartupType(ServiceName, value); }
        }

        public bool ServiceRunning
        {
            get { return ServiceHelper.Running(ServiceName); }
            set
            {
                if (value)
                {
                    ServiceHelper.Start(ServiceName);
                }
                else
                {
                    ServiceHelper.StopService(ServiceName);
                }
            }
        }

        public static string GetApplicationExePath()
        {
            return PathHelper.ConfiguratorPath;
        }

        /// <summary>
        /// Bonjour's responder, which the service lets through the firewall.
        /// </summary>
        public static string GetMDNSResponderPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Bonjour", "mDNSResponder.exe");
        }

        private static string Hash(string password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_stored, Formatting.Indented));
        }
    }
}
